/*
 * Holds one scheduled event: its id, start and end times, kind and enabled flag, all set once in
 * the constructor.
 */
using System;

namespace Cynora.ProjectZ.TimedEvents
{
	public class TimedEvent : IComparable<TimedEvent>
	{
		public TimedEvent (string eventId, DateTime startTime, DateTime endTime, TimedEventType eventType, bool isEnabled)
		{
			this.EventId = eventId;
			this.StartTime = startTime;
			this.EndTime = endTime;
			this.EventType = eventType;
			this.Enabled = isEnabled;
		}

		public string EventId { get; private set; }

		public DateTime StartTime { get; private set; }

		public DateTime EndTime { get; private set; }

		public TimedEventType EventType { get; private set; }

		public bool Enabled { get; private set; }

		/// <summary>
		/// Orders by StartTime alone, so List.Sort places the earliest event first and events with
		/// equal starts compare as equal. A null other throws.
		/// </summary>
		public int CompareTo (TimedEvent other)
		{
			return StartTime.CompareTo(other.StartTime);
		}
	}
}
