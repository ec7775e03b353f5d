/*
 * Base for receipt verifiers that report a pass or fail result through a callback; the factory
 * always builds the auto-validating variant.
 */
using System;
using Cynora.Utils;

namespace Cynora.IAP {
	public abstract class IAPReceiptVerifier {
		public abstract void StartVerification(Action<bool> callback);

		protected IAPReceiptVerifier(IAPTransaction transaction) {
			this.Transaction = transaction;
		}
		
		/// <summary>
		/// Ignores the platform and always returns an IAPDumbReceiptVerifier.
		/// </summary>
		public static IAPReceiptVerifier BuildVerifier(IAPTransaction transaction) {
			return new IAPDumbReceiptVerifier(transaction);
		}

		public IAPTransaction Transaction {
			get;
			protected set;
		}
	}
}
