/*
 * The two currencies a purchase can use: Gold or Cash.
 */
namespace Cynora.ProjectZ
{
    public enum PurchaseCurrency
    {
        Gold,
        Cash
    }
}
