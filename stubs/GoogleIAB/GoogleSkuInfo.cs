/*
 * Stand-in for the Google billing plugin's GoogleSkuInfo: the store's details of one product.
 */

public class GoogleSkuInfo {
	public string title;
	public string description;
	public string productId;
	public long priceAmountMicros;
	public string priceCurrencyCode;
}
