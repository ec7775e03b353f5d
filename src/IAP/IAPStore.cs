/*
 * Shared base for store backends: it holds the item catalogue, two refresh timestamps and five
 * result events. Subclasses report outcomes through the protected Raise or On methods, which pass
 * the store itself as the first event argument. RefreshAssets here records only the attempt, so
 * each subclass sets LastRefreshTime itself once data arrives.
 */
using System;
using Cynora.Utils;

namespace Cynora.IAP {
	/**
	 * Represents an abstract base class for IAPStore implementations
	 */
	public abstract class IAPStore {
		public event Action<IAPStore, IAPTransaction> PurchaseSucceeded;
		public event Action<IAPStore, string> PurchaseCancelled;
		public event Action<IAPStore, string> PurchaseFailed;	
		public event Action<IAPStore> RestoreTransactionsSucceeded;
		public event Action<IAPStore, string> RestoreTransactionsFailed;

		protected IIAPAssets assets;

		/// <summary>
		/// Each backend decides readiness; Android waits for the billing-supported callback, while
		/// the dummy store is always ready.
		/// </summary>
		public abstract bool Ready { get; }

		public DateTime LastRefreshAttemptTime {
			get;
			protected set;
		}
		
		public DateTime LastRefreshTime {
			get;
			protected set;
		}
		
		/// <summary>
		/// Overrides call this before their own work so the attempt time is stamped even if the
		/// refresh never completes.
		/// </summary>
		public virtual void RefreshAssets() {
			this.LastRefreshAttemptTime = DateTime.Now;
		}

		public abstract void PurchaseItem(IAPItem item, int quantity = 1);

		public abstract void RestoreTransactions();

		/// <summary>
		/// Both timestamps start at DateTime.MinValue, which means no refresh has been attempted or
		/// has succeeded yet.
		/// </summary>
		protected IAPStore(IIAPAssets assets) {
			this.assets = assets;
			this.LastRefreshTime = DateTime.MinValue;
			this.LastRefreshAttemptTime = DateTime.MinValue;
		}

		/// <summary>
		/// The Raise methods forward to the matching On methods; either pair fires the same event
		/// through DelegateUtils.SafeInvokeHandlers.
		/// </summary>
		protected void RaisePurchaseSucceeded(IAPTransaction transaction) {
			this.OnPurchaseSucceeded(transaction);
		}

		protected void RaisePurchaseCancelled(string message) {
			this.OnPurchaseCancelled(message);
		}

		protected void RaisePurchaseFailed(string message) {
			this.OnPurchaseFailed(message);
		}

		protected void RaiseRestoreTransactionsSucceeded() {
			this.OnRestoreTransactionsFinished();
		}

		protected void RaiseRestoreTransactionsFailed(String message) {
			this.OnRestoreTransactionsFailed(message);
		}

		protected void OnPurchaseSucceeded(IAPTransaction transaction) {
			DelegateUtils.SafeInvokeHandlers(this.PurchaseSucceeded, this, transaction);
		}

		protected void OnPurchaseCancelled(string message) {
			DelegateUtils.SafeInvokeHandlers(this.PurchaseCancelled, this, message);
		}

		protected void OnPurchaseFailed(string message) {
			DelegateUtils.SafeInvokeHandlers(this.PurchaseFailed, this, message);
		}

		protected void OnRestoreTransactionsFinished() {
			DelegateUtils.SafeInvokeHandlers(this.RestoreTransactionsSucceeded, this);
		}

		protected void OnRestoreTransactionsFailed(String message) {
			DelegateUtils.SafeInvokeHandlers(this.RestoreTransactionsFailed, this, message);
		}
	}
}
