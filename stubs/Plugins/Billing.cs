// Stand-in for the in-app billing plug-in: every purchase or restore prints one line and answers unpaid through
// purchaseFailedEvent; nothing here can succeed or grant anything.
using System;
using UnityEngine;

public static class InAppBilling
{
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;

	static InAppBilling()
	{
		Engine.OnReset += () => { purchaseCancelledEvent = null; purchaseFailedEvent = null; };
	}

	public static void PurchaseProduct(string productId)
	{
		Engine.Print("[Billing] purchase " + productId + ": store unavailable");
		Fail("Store unavailable (stand-in): " + productId + " not purchased");
	}

	public static void RestoreCompletedTransactions()
	{
		Engine.Print("[Billing] restore: store unavailable");
		Fail("Store unavailable (stand-in): nothing restored");
	}

	static void Fail(string reason)
	{
		Engine.Call(() => {
			if (purchaseFailedEvent != null) {
				purchaseFailedEvent(reason);
			}
		});
	}
}
