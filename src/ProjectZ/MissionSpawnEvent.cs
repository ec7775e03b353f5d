/*
 * Zombie groups that spawn together, SpawnTimeOffset seconds after the mission starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class MissionSpawnEvent {
		public MissionSpawnEvent(Hashtable data) {
			// A missing timeOffset reads as null, which Convert.ToSingle turns into 0, so such an
			// event counts as spawning at the mission's start.
			SpawnTimeOffset = Convert.ToSingle(data["timeOffset"]);
			ZombieSpawns = new List<MissionSpawnEventZombieInfo>();
			// The zombies array is required: without it the as-cast yields null and the foreach
			// throws NullReferenceException.
			foreach (Hashtable zombies in data["zombies"] as ArrayList) {
				ZombieSpawns.Add(new MissionSpawnEventZombieInfo(zombies));
			}
		}

		public float SpawnTimeOffset { get; private set; }
		public List<MissionSpawnEventZombieInfo> ZombieSpawns { get; private set; }
	}
}
