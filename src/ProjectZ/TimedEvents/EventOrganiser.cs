/*
 * Loads the bundled timed-event JSON from Resources, decodes it with MiniJSON, and for each of two
 * event kinds builds a list of TimedEvent objects sorted by start time. BuildEventSet then picks
 * the event running now and the earliest one still to come, and wraps both in an EventSet.
 * GetAllEvents re-reads and re-parses the asset on every call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cynora.ProjectZ.TimedEvents
{
	public class EventOrganiser 
	{
		private const string EVENTS_FILE_PATH = "Data/TimedEvents/TimedEventsData";

		public EventOrganiser ()
		{
		}

		public event Action EventsUpdated;

		private string EventsFilePath { get { return EVENTS_FILE_PATH; } }

		public bool AreEventsAvailable()
		{
			return true;
		}

		public IDictionary<TimedEventType,EventSet> GetAllEvents()
		{
			// The top-level object must hold "onlineArenaEvents" and "massacreModeEvents" arrays;
			// if either is missing, a null list reaches BuildEventSet and its foreach throws
			// NullReferenceException.
			Hashtable events = MiniJSON.jsonDecode(Resources.Load<TextAsset>(EventsFilePath).text) as Hashtable;

			IDictionary<TimedEventType,EventSet> allEvents = new Dictionary<TimedEventType,EventSet>();
			allEvents[TimedEventType.OnlineArena] = BuildEventSet(TimedEventType.OnlineArena, events["onlineArenaEvents"] as ArrayList);
			allEvents[TimedEventType.Massacre] = BuildEventSet(TimedEventType.Massacre, events["massacreModeEvents"] as ArrayList);
			return allEvents;
		}

		private object DecodeJson (string json)
		{
			return MiniJSON.jsonDecode(json);
		}

		private EventSet BuildEventSet (TimedEventType type , ArrayList timedEventsData)
		{
            
			List<TimedEvent> timedEvents = new List<TimedEvent> ();

			foreach (Hashtable timedEventData in timedEventsData) {
				timedEvents.Add (BuildTimedEvent (type,timedEventData));
			}

			// Sort according to start time
			timedEvents.Sort ();

			DateTime currentTime = DateTime.UtcNow;

			// An event counts as current for one day past its EndTime: one ending at 10:00 still
			// matches until 10:00 the next day. DefaultIfEmpty(null) makes First return null
			// rather than throw when nothing matches.
			TimedEvent currentEvent = timedEvents.Where(te => te.StartTime <= currentTime && te.EndTime.AddDays(1) > currentTime).ToList().DefaultIfEmpty(null).First();
			TimedEvent nextEvent = timedEvents.Where(te => te.StartTime > currentTime).ToList().DefaultIfEmpty(null).First();

			return new EventSet(currentEvent, nextEvent);
		}

		private TimedEvent BuildTimedEvent(TimedEventType type , Hashtable timedEventData)
        {
			return new TimedEvent (timedEventData ["eventId"]as string, ConvertToDateTime(timedEventData ["startTime"] as string),
			                       ConvertToDateTime(timedEventData ["endTime"]as string),type,System.Convert.ToBoolean(timedEventData ["isEnabled"]));
		}

		private DateTime ConvertToDateTime (string dateTime)
		{
			// DateTime.Parse uses the current culture and throws FormatException on unreadable
			// text, or ArgumentNullException when the field is missing.
			return DateTime.Parse(dateTime);
		}
	}
}
