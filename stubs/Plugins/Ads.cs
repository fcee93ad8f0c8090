// Stand-in for the ad network plug-ins (Nend, AdMob via GoogleMobileAd, Zucks, Adfurikun, i-mobile):
// every ad is loaded at once; each "show" prints one "[Ad] ..." line naming the network and the slot, hides print nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public abstract class NendAd : MonoBehaviour
	{
		public abstract void Show();

		/// <summary>
		/// Does nothing here; the real plug-in hides the banner view.
		/// </summary>
		public void Hide()
		{
		}
	}

	public class NendAdBanner : NendAd
	{

		public override void Show()
		{
			Engine.Print("[Ad] Nend banner show (spot " + gameObject.name + ")");
		}
	}

	public class NendAdInterstitial
	{
		static NendAdInterstitial instance;
		string spotId = string.Empty;

		static NendAdInterstitial()
		{
			Engine.OnReset += () => instance = null;
		}

		public static NendAdInterstitial Instance
		{
			get
			{
				if (instance == null) {
					instance = new NendAdInterstitial();
				}
				return instance;
			}
		}

		public void Load(string apiKey, string spotId)
		{
			this.spotId = spotId;
		}

		public void Show()
		{
			Engine.Print("[Ad] Nend interstitial show (spot " + spotId + ")");
		}
	}
}

public enum GADBannerSize
{
	SMART_BANNER,
	MEDIUM_RECTANGLE
}

public class GoogleMobileAdBanner
{
	readonly TextAnchor anchor;
	readonly GADBannerSize size;

	public GoogleMobileAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		this.anchor = anchor;
		this.size = size;
	}

	public bool IsLoaded
	{
		get { return true; }
	}

	public bool ShowOnLoad { get; set; }

	public void Show()
	{
		Engine.Print("[Ad] AdMob banner show (" + size + " " + anchor + ")");
	}

	public void Hide()
	{
	}
}

public static class GoogleMobileAd
{
	static Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

	static GoogleMobileAd()
	{
		Engine.OnReset += () => listeners.Clear();
	}

	public static void Init()
	{
	}

	public static void AddKeyword(string keyword)
	{
	}

	public static void addEventListener(string eventName, Action handler)
	{
		if (!listeners.ContainsKey(eventName)) {
			listeners[eventName] = new List<Action>();
		}
		listeners[eventName].Add(handler);
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return new GoogleMobileAdBanner(anchor, size);
	}

	public static void LoadInterstitialAd()
	{
		// The loaded event fires at once inside the call and never fails; a real AdMob load goes
		// over the network and reports later.
		Raise("on_interstitial_ad_loaded");
	}

	public static void ShowInterstitialAd()
	{
		Engine.Print("[Ad] AdMob interstitial show");
		// Only the opened event is raised; nothing here reports the ad being closed, as the real
		// plug-in does once the user dismisses it.
		Raise("on_interstitial_ad_opened");
	}

	static void Raise(string eventName)
	{
		if (listeners.ContainsKey(eventName)) {
			foreach (Action handler in listeners[eventName].ToArray()) {
				Engine.Call(handler);
			}
		}
	}
}

public class ZucksAdNetworkBanner : MonoBehaviour
{
	public void ShowRelative(float width, float height, string mediaId)
	{
		Engine.Print("[Ad] Zucks banner show (media " + mediaId + ")");
	}
}

public static class AdfurikunBannerAd
{
	public enum AndroidTransition
	{
		FADE
	}
}

public class AdfurikunUtility : MonoBehaviour
{
	[SerializeField] List<string> adIds = new List<string>();

	public void addCustomSizeAd(string id, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool b)
	{
		adIds.Add(id);
	}

	public void showCustomSizeAd(int index)
	{
		Engine.Print("[Ad] Adfurikun show (ad " + index + (index < adIds.Count ? " " + adIds[index] : string.Empty) + ")");
	}

	public void hideCustomSizeAd(int index)
	{
	}
}

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType
	{
		INLINE_TOP,
		INFEED_BANNER_468_180
	}

	public enum AdAlignPosition
	{
		CENTER
	}

	public enum AdValignPosition
	{
		TOP,
		BOTTOM
	}

	static Dictionary<int, string> viewSpots = new Dictionary<int, string>();

	static IMobileSdkAdsUnityPlugin()
	{
		Engine.OnReset += () => viewSpots.Clear();
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
	}

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
	}

	public static void start(string spotId)
	{
	}

	public static void show(string spotId)
	{
		Engine.Print("[Ad] i-mobile full screen show (spot " + spotId + ")");
	}

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign)
	{
		int viewId = viewSpots.Count + 1;
		viewSpots[viewId] = spotId;
		Engine.Print("[Ad] i-mobile " + type + " show (spot " + spotId + ", view " + viewId + ")");
		return viewId;
	}

	public static void setVisibility(int viewId, bool visible)
	{
		if (visible) {
			Engine.Print("[Ad] i-mobile show (spot " + (viewSpots.ContainsKey(viewId) ? viewSpots[viewId] : "?") + ", view " + viewId + ")");
		}
	}
}
