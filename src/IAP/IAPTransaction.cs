using System;
using System.Collections;
using Cynora.Utils;

namespace Cynora.IAP {
	public class IAPTransaction {
		public IAPTransaction() {
		}
		
		public static IAPTransaction Build(IAPItem item, string transactionIdentifier, int quantity, IAPTransactionState state) {
			IAPTransaction transaction = new IAPTransaction();
			transaction.Item = item;
			transaction.TransactionIdentifier = transactionIdentifier;
			transaction.Quantity = quantity;
			transaction.State = state;
			return transaction;
		}
		
		public static IAPTransaction FromGooglePurchase(GooglePurchase purchase, IAPItem item) {
			if (!purchase.productId.Equals(item.ProductIdentifier)) {
				throw new ArgumentException(string.Format("IAPItem passed {0} does not match the StoreKit product {1}",
													item.ProductIdentifier, purchase.productId));
			}
			
			IAPTransaction transaction = new IAPTransaction();
			transaction.Item = item;
			transaction.TransactionIdentifier = purchase.orderId;
			transaction.Quantity = 1;
			transaction.State = FromGooglePurchaseState(purchase.purchaseState);
			return transaction;
		}
		
		static IAPTransactionState FromGooglePurchaseState(GooglePurchase.GooglePurchaseState purchaseState) {
			switch(purchaseState) {
			case GooglePurchase.GooglePurchaseState.Purchased:
				return IAPTransactionState.Purchased;
			default:
				return IAPTransactionState.Failed;
			}
		}

		/// <summary>
		/// Gets the IAPItem that this transaction originated from
		/// </summary>
		public IAPItem Item {
			get;
			protected set;
		}
		
		/// <summary>
		/// Gets a unique string by which you can identify the transaction on the backend
		/// </summary>
		public string TransactionIdentifier {
			get;
			protected set;
		}

		/// <summary>
		/// Gets the quantity of units that were purchased in this transaction
		/// </summary>
		public int Quantity {
			get;
			protected set;
		}

		/// <summary>
		/// Gets the state the transaction is currently in
		/// </summary>
		public IAPTransactionState State {
			get;
			protected set;
		}

		public Hashtable ToHashtable() {
			Hashtable transactionData = new Hashtable();
			
			transactionData["productId"] = this.Item.ProductIdentifier;
			transactionData["transactionIdentifier"] = this.TransactionIdentifier;
			transactionData["quantity"] = this.Quantity;
			transactionData["state"] = (int)this.State;
			
			return transactionData;
		}
	}
}
