/*
 * Two causes of death, zombie or arrow; KilledByZombie is the default.
 */
namespace Cynora.ProjectZ
{
    // enum denoting the potential reason of death of the target
    public enum TargetDeathReason
    {
        KilledByZombie,
        KilledByArrow
    }
}
