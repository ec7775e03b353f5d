/*
 * Outcome of a store transaction.
 */
namespace Cynora.IAP {
	public enum IAPTransactionState {
		Purchased,
		Failed
	}
}
