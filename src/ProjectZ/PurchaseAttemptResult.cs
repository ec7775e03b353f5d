/*
 * Purchase attempt outcomes; Success is last, so it is not the zero default.
 */
namespace Cynora.ProjectZ
{
    public enum PurchaseAttemptResult
    {
        CashNotSupported,
        GoldNotSupported,
        NotEnoughCash,
        NotEnoughGold,
        AlreadyPurchased,
        IndeterminateFailure,
        Success
    }
}
