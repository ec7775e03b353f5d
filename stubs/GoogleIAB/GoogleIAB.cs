/*
 * Stand-in for the Google billing plugin's GoogleIAB: the store the game talks to on Android.
 * It takes no payment: every purchase is cancelled unless a test's own call to
 * SetNextPurchasePaid() lets the next one through. Bought products stay owned until consumed.
 * Like the plugin, it answers each call on a later frame (Host.Step), through GoogleIABManager.
 * Stand-in only: AddSkuDetails (product details the store holds), SetNextPurchasePaid, Reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB {
	const int ResponseUserCancelled = 1;

	static List<GooglePurchase> owned = new List<GooglePurchase>();
	static Dictionary<string, GoogleSkuInfo> skuDetails = new Dictionary<string, GoogleSkuInfo>();
	static bool nextPurchasePaid;

	public static void init(string publicKey) {
		Host.Later(GoogleIABManager.RaiseBillingSupported);
	}

	public static void queryInventory(string[] skus) {
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in skus) {
			GoogleSkuInfo info;
			if (skuDetails.TryGetValue(sku, out info)) {
				found.Add(info);
			}
		}
		// A copy: the game consumes owned purchases while it walks the list.
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
		Host.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, found));
	}

	public static void purchaseProduct(string sku) {
		if (!nextPurchasePaid) {
			Host.Later(() => GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " cancelled: no payment made", ResponseUserCancelled));
			return;
		}
		nextPurchasePaid = false;
		GooglePurchase purchase = new GooglePurchase();
		purchase.orderId = "GPA." + Guid.NewGuid().ToString("N");
		purchase.productId = sku;
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		owned.Add(purchase);
		Host.Later(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku) {
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null) {
			Host.Later(() => GoogleIABManager.RaiseConsumePurchaseFailed("Cannot consume " + sku + ": not owned"));
			return;
		}
		owned.Remove(purchase);
		Host.Later(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}

	public static void AddSkuDetails(GoogleSkuInfo info) {
		skuDetails[info.productId] = info;
	}

	public static void SetNextPurchasePaid() {
		nextPurchasePaid = true;
	}

	public static void Reset() {
		owned.Clear();
		skuDetails.Clear();
		nextPurchasePaid = false;
		GoogleIABManager.Clear();
	}
}
