/*
 * Sources that can award gold: promo code redeem or award, or ads.
 */
namespace Cynora.ProjectZ
{
    /// <summary>
    /// Reports the source of the award when player receives Gold as an award. 
    /// </summary>
    public enum GoldReceivedAwardSource
    {
        PromocodeRedeem,
        PromocodeAward,
        Ads
    }
}
