using System;
using Cynora.Utils;

namespace Cynora.IAP {
	/**
	 * Dumb implementation of IAPReceiptVerifier that simply auto-validates the transaction
	 */
	public class IAPDumbReceiptVerifier : IAPReceiptVerifier {
		public IAPDumbReceiptVerifier(IAPTransaction transaction) : base(transaction) {			
		}

		public override void StartVerification(Action<bool> callback) {
			DelegateUtils.SafeInvokeHandlers(callback, true);			
		}
	}
}
