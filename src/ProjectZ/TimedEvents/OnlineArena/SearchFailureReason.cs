/*
 * Reasons an online arena opponent search can fail.
 */
namespace Cynora.ProjectZ.TimedEvents.OnlineArena
{
    public enum SearchFailureReason
    {
        NoOpponentFound,
        EventEnded,
        ConnectionFailure
    }
}
