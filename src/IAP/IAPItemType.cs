/*
 * Whether a store item is used up when bought (and can be bought again) or owned for good.
 */
namespace Cynora.IAP {
	public enum IAPItemType {
		Consumable,
		NonConsumable
	}
}
