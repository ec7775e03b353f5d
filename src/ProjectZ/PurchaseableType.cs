/*
 * Shop item kinds: Consumable, which is the default, or NonConsumable.
 */
using Cynora.IAP;

namespace Cynora.ProjectZ
{
    // denotes what kind of item is this, used in case of Shop Items.
    public enum PurchaseableType
    {
        Consumable,
        NonConsumable
    }
}
