/*
 * Reads one zombie override entry from parsed JSON: an enabled flag, an inclusive mission range, a
 * zombie type looked up by id, and a health value.
 */
using System;
using System.Collections;

namespace Cynora.ProjectZ {
	public class OverriddenZombieInfo {
		public OverriddenZombieInfo(Hashtable data) {
			Init(data);
		}

		public bool Enabled {
			get;
			protected set;
		}

		public IntRange MissionRange {
			get;
			protected set;
		}

		public ZombieType ZombieType {
			get;
			protected set;
		}

		public float Health {
			get;
			protected set;
		}

		/// <summary>
		/// missionRange must be a nested table with start and end keys, or reading missionRangeData
		/// throws; the other numeric fields pass through Convert.
		/// </summary>
		void Init(Hashtable data) {
			this.Enabled = Convert.ToBoolean(data["enabled"]);
			Hashtable missionRangeData = data["missionRange"] as Hashtable;
			int rangeStart = Convert.ToInt32(missionRangeData["start"]);
			int rangeEnd = Convert.ToInt32(missionRangeData["end"]);
			this.MissionRange = new IntRange(rangeStart, rangeEnd);
			this.ZombieType = ZombieType.GetZombieType(data["zombieId"] as string);
			this.Health = Convert.ToSingle(data["health"]);
		}
	}
}
