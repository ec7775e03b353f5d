/*
 * Connects the base store to Google in-app billing by subscribing to GoogleIABManager's static
 * events and starting billing with a license key. Readiness follows the billing-supported
 * callbacks. A refresh queries inventory for every catalogue SKU and stays blocked until the query
 * succeeds or fails. Owned consumables are consumed during both refresh and purchase, and for
 * consumables PurchaseSucceeded is raised only when the consume succeeds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.IAP {
	public class IAPStoreAndroidImpl : IAPStore {
		/// <summary>
		/// Set by the billing callbacks, not by init, so Ready stays false until billing support is
		/// reported.
		/// </summary>
		bool ready;
		/// <summary>
		/// Blocks overlapping inventory queries and is cleared by both the success and the failure
		/// handler.
		/// </summary>
		bool isQuerying;

		public IAPStoreAndroidImpl(IIAPAssets assets, string licenseKey) : base(assets) {
			// These subscriptions are made on static events and are never removed here, so each
			// instance keeps receiving callbacks.
			GoogleIABManager.billingSupportedEvent += HandleBillingSupported;
			GoogleIABManager.billingNotSupportedEvent += HandleBillingNotSupported;
			GoogleIABManager.queryInventorySucceededEvent += HandleQueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent += HandleQueryInventoryFailed;
			GoogleIABManager.purchaseSucceededEvent += HandlePurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent += HandlePurchaseFailed;
			GoogleIABManager.consumePurchaseSucceededEvent += HandleConsumePurchaseSucceeded;
			GoogleIABManager.consumePurchaseFailedEvent += HandleConsumePurchaseFailed;
			
			this.ready = false;
			GoogleIAB.init(licenseKey);
		}

		public override bool Ready {
			get {
				return this.ready;
			}
		}

		public override void RefreshAssets() {
			if (isQuerying) {
				return;
			}
			
			base.RefreshAssets();
			// Sends the product identifier of every catalogue item, which is the Android one,
			// because ProductIdentifier reads AndroidProductIdentifier.
			string[] skus = this.assets.AllItems.Select(i => i.ProductIdentifier).ToArray();
			GoogleIAB.queryInventory (skus);
			// The flag is set after queryInventory is called; its handlers clear it again.
			this.isQuerying = true;
		}

		public override void PurchaseItem(IAPItem item, int quantity = 1) {
			GoogleIAB.purchaseProduct(item.ProductIdentifier);
		}

		/// <summary>
		/// Has no body; restored purchases arrive through the inventory query that RefreshAssets
		/// starts.
		/// </summary>
		public override void RestoreTransactions() {
			//Done just by calling queryInventory
		}

		void HandleBillingSupported() {
			this.ready = true;
		}

		void HandleBillingNotSupported(string message) {
			Debug.LogError("Google IAB not supported on this device: " + message);
			this.ready = false;
		}

		/// <summary>
		/// First consumes every owned consumable that is not cancelled or refunded, so it can be
		/// bought again. It then copies store titles and prices into the matching items and logs
		/// which catalogue SKUs got no data.
		/// </summary>
		void HandleQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos) {
			foreach(GooglePurchase purchase in purchases) {
				
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Cancelled ||
					purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded) 
				{ continue; }
				
				IAPItem item = assets.GetItem(purchase.productId);
				if (item.Type == IAPItemType.Consumable) {
					GoogleIAB.consumeProduct(purchase.productId);
				}
			}
			
			// Begins as the full SKU list and shrinks as each returned SKU is matched.
			List<string> notReceivedItemIDs = this.assets.AllItems.Select(i => i.ProductIdentifier).ToList();
			foreach (GoogleSkuInfo skuInfo in skuInfos) {
				//need a local copy for the predicate because foreach loop iteration variable cannot be captured in a closure
				GoogleSkuInfo tempSkuInfo = skuInfo;
				// A returned SKU with no catalogue item is logged and skipped, so it never touches
				// notReceivedItemIDs.
				IAPItem item = assets.AllItems.Find(i => i.ProductIdentifier.Equals(tempSkuInfo.productId));
				if (item == null) {
					Debug.LogError(string.Format("Received product {0} with no matching IAPItem", skuInfo.productId));
					continue;
				}
				
				item.Update(skuInfo);
				notReceivedItemIDs.Remove(item.ProductIdentifier);
			}
			
			if (notReceivedItemIDs.Count != 0) {
				// The doubled braces in the format print literal braces, so the missing IDs "a"
				// and "b" are logged as {a,b}.
				string items = string.Join(",", notReceivedItemIDs.ToArray());
				Debug.Log(string.Format("Did not receive data for the following items from product store {{{0}}}", items));
			}
			
			// Only a successful query updates LastRefreshTime; a failure updates neither timestamp
			// here.
			this.isQuerying = false;
			this.LastRefreshTime = DateTime.Now;
		}

		void HandleQueryInventoryFailed(string message) {
			Debug.LogError("Could not retrieve data from store: " + message);
			this.isQuerying = false;
		}
		
		/// <summary>
		/// Non-consumables raise PurchaseSucceeded at once, while consumables are consumed first
		/// and succeed later in HandleConsumePurchaseSucceeded.
		/// </summary>
		void HandlePurchaseSucceeded(GooglePurchase purchase) {
			if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Cancelled ||
				purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded) 
			{ return; }
			
			IAPItem item = assets.GetItem(purchase.productId);
			if (item.Type == IAPItemType.Consumable) {
				GoogleIAB.consumeProduct(purchase.productId);
			} else {
				IAPTransaction transaction = IAPTransaction.FromGooglePurchase(purchase, item);
				this.RaisePurchaseSucceeded(transaction);
			}
		}

		/// <summary>
		/// Reports the message and response code through PurchaseCancelled rather than
		/// PurchaseFailed.
		/// </summary>
		void HandlePurchaseFailed(string message, int response) {
			this.RaisePurchaseCancelled(string.Format("Error : {0}, Response code: {1}", message, response));
		}
		
		/// <summary>
		/// Builds the transaction from the consumed purchase; FromGooglePurchase throws
		/// ArgumentException if the item's identifier does not match the purchase's productId.
		/// </summary>
		void HandleConsumePurchaseSucceeded(GooglePurchase purchase) {
			IAPItem item = assets.GetItem(purchase.productId);
			IAPTransaction transaction = IAPTransaction.FromGooglePurchase(purchase, item);
			this.RaisePurchaseSucceeded(transaction);
		}
		
		/// <summary>
		/// Passes -1 as the response code because the consume failure event supplies only a
		/// message.
		/// </summary>
		void HandleConsumePurchaseFailed(string error) {
			HandlePurchaseFailed(error, -1);
		}
	}
}
