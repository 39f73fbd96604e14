// Stand-in for the app store's in-app billing service (Google Play / Amazon IAP): always available, no network;
// every purchase is answered unpaid (cancelled) unless a test sets PayNextPurchase first.
using UnityEngine;

public static class Billing
{
	public static bool PayNextPurchase = false;	// set only by tests: the next purchase is paid

	public static bool IsAvailable
	{
		get { return true; }
	}

	// true when the purchase of productId is paid
	public static bool Purchase(string productId)
	{
		bool paid = PayNextPurchase;
		PayNextPurchase = false;
		Debug.Log("Billing: " + productId + (paid ? " paid" : " cancelled"));
		return paid;
	}
}
