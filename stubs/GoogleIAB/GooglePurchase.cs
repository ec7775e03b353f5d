/*
 * Stand-in for the Google billing plugin's GooglePurchase: one purchase the store reports.
 */

public class GooglePurchase {
	public enum GooglePurchaseState {
		Purchased,
		Cancelled,
		Refunded
	}

	public string orderId;
	public string productId;
	public GooglePurchaseState purchaseState;
}
