/*
 * Whether an item is owned; an unset value reads as Purchased.
 */
namespace Cynora.ProjectZ
{
    // denotes the currently purchased state of item
    public enum PurchaseState
    {
        Purchased,
        NotPurchased
    }
}
