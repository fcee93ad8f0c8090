// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): ready after Initialize; a shown video prints one
// "[Ad] ..." line and answers ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished,
		Skipped,
		Failed
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool allowPrecache;

		static Advertisement()
		{
			Engine.OnReset += () => { initialized = false; allowPrecache = false; };
		}

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady(string zoneId)
		{
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Engine.Print("[Ad] Unity Ads video show (zone " + zoneId + ")");
			if (options != null && options.resultCallback != null) {
				Engine.Call(() => options.resultCallback(ShowResult.Finished));
			}
		}
	}
}
