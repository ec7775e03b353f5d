/*
 * Stand-in for the Google billing plugin's GoogleIABManager: the events the store answers with.
 * GoogleIAB raises them on a later frame through the internal Raise methods.
 */
using System;
using System.Collections.Generic;

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// Drops every subscriber, for GoogleIAB.Reset: stores built by earlier tests never unsubscribe.
	internal static void Clear() {
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}

	internal static void RaiseBillingSupported() {
		if (billingSupportedEvent != null) {
			billingSupportedEvent();
		}
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void RaisePurchaseFailed(string error, int response) {
		if (purchaseFailedEvent != null) {
			purchaseFailedEvent(error, response);
		}
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) {
		if (consumePurchaseSucceededEvent != null) {
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void RaiseConsumePurchaseFailed(string error) {
		if (consumePurchaseFailedEvent != null) {
			consumePurchaseFailedEvent(error);
		}
	}
}
