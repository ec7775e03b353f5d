/*
 * Timer states; Ready is the default, and ForcePaused is a state distinct from Paused.
 */
namespace Cynora.Timers
{
    /// <summary>
    /// Timer states. State changes for timers are triggered by timer commands.
    /// </summary>
    public enum TimerState
    {
        Ready,
        Running,
        Paused,
        Expired,
        ForcePaused
    }
}
