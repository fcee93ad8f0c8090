// Stand-in for the Metaps offerwall plug-in (MetapsAnalyticsScript): Launch prints, then pays one completed
// stand-in offer (10 points) through retrievePoints.
using System;
using UnityEngine;

public static class MetapsAnalyticsScript
{
	public class Offer
	{
		public string AppName;
		public string OfferStatus;
	}

	public class Offerwall
	{
		static bool initialized;

		static Offerwall()
		{
			Engine.OnReset += () => initialized = false;
		}

		public Offerwall(string appId)
		{
		}

		public Offerwall SetUseReceiver(bool useReceiver)
		{
			return this;
		}

		public Offerwall SetTestMode(bool testMode)
		{
			return this;
		}

		public void Initialize()
		{
			initialized = true;
		}

		public static bool IsInitialized()
		{
			return initialized;
		}

		public static void Launch(string userId, string scenario)
		{
			Engine.Print("[Offerwall] Metaps offerwall open");
			Offer offer = new Offer();
			offer.AppName = "Stand-in Offer";
			offer.OfferStatus = "COMPLETED";
			// Runs before Launch returns; a real offerwall reports points only after the user
			// completes an offer.
			Engine.Call(() => {
				if (retrievePoints != null) {
					retrievePoints(10, offer);
				}
			});
		}

		public static void ConfirmRewards()
		{
		}
	}

	public static event Action<int, Offer> retrievePoints;
	public static event Action<Offer> finalizeOfferOnError;

	static MetapsAnalyticsScript()
	{
		Engine.OnReset += () => { retrievePoints = null; finalizeOfferOnError = null; };
	}
}
