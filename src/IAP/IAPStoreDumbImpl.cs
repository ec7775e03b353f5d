/*
 * Offline store that reports every purchase as successful at once with a fixed transaction
 * identifier and always fails restores.
 */
using System;
using UnityEngine;

namespace Cynora.IAP {
	public class IAPStoreDumbImpl : IAPStore {
		public IAPStoreDumbImpl(IIAPAssets assets) : base(assets) {
		}

		public override bool Ready {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Sets both timestamps together, since no remote data is awaited.
		/// </summary>
		public override void RefreshAssets() {
			base.RefreshAssets();
			this.LastRefreshTime = DateTime.Now;
		}
		
		public override void PurchaseItem(IAPItem item, int quantity = 1) {
			IAPTransaction transaction = 
				IAPTransaction.Build(item, "DUMMY_TRANSACTION_IDENTIFIER", quantity, IAPTransactionState.Purchased);
			this.OnPurchaseSucceeded(transaction);
		}
		
		/// <summary>
		/// Always fails, since no purchase history is kept.
		/// </summary>
		public override void RestoreTransactions() {
			this.OnRestoreTransactionsFailed("IAPStoreDumbImpl can't keep track of past purchases");
		}
	}
}
