/*
 * Failure reasons; None is last, so unset values read as TargetKilledByZombie.
 */
namespace Cynora.ProjectZ
{
    public enum FailureReason
    {
        TargetKilledByZombie,
        TargetKilledByArrow,
        OutOfArrows,
        GoalNotReached,
        None
    }
}
