/*
 * Timed event kinds: OnlineArena or Massacre.
 */
namespace Cynora.ProjectZ.TimedEvents
{
    public enum TimedEventType
    {
        OnlineArena,
        Massacre
    }
}
