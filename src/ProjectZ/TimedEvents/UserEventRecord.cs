/*
 * Base for per-event player records holding an id, a name and a rank, each set once in the
 * constructor.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.TimedEvents.OnlineArena;

namespace Cynora.ProjectZ.TimedEvents
{
	public abstract class UserEventRecord
	{
		public UserEventRecord(string id, string name, int rank)
		{
			Id = id;
			Name = name;
			Rank = rank;
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		public int Rank { get; private set; }	    
	}
}
