/*
 * Reward kinds for timed events, including a Bow; None is last.
 */
namespace Cynora.ProjectZ.TimedEvents
{
    public enum EventRewardType
    {
        Cash,
        Gold,
        PowerupRadar,
        PowerupSlowTime,
        PowerupFatal,
        Energy,
        Bow,
        None
    }
}
