/*
 * Timer groups, Global or InGame; Global is the default value.
 */
namespace Cynora.Timers
{
    /// <summary>
    /// Time category by which timers can be stored and queried. 
    /// </summary>
    public enum TimerCategory
    {
        Global,
        InGame
    }
}
