/*
 * Promo code types with fixed integer values; ReferralUsers is pinned to 12.
 */
namespace Cynora.Promocode
{
    /// <summary>
    /// Types of promocode. Not to be changed on server
    /// </summary>
    public enum PromocodeType
    {
        ReferralUsers = 12
    }
}
