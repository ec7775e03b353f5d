/*
 * Pairs the event running now with the next upcoming one; either may be null when EventOrganiser
 * finds no match.
 */
namespace Cynora.ProjectZ.TimedEvents
{
	public class EventSet
	{
		public EventSet (TimedEvent currentEvent, TimedEvent nextEvent)
		{
			CurrentEvent = currentEvent;
			NextEvent = nextEvent;
		}	

		public TimedEvent CurrentEvent { get; private set; }

		public TimedEvent NextEvent { get; private set; }
	}
}
