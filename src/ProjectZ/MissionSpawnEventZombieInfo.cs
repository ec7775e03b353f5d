/*
 * A number of zombies of one type within a spawn event.
 */
using System;
using System.Collections;

namespace Cynora.ProjectZ {
	public class MissionSpawnEventZombieInfo {
		public MissionSpawnEventZombieInfo(Hashtable data) {
			// An unknown zombie id throws KeyNotFoundException.
			ZombieType = ZombieType.GetZombieType(data["zombieId"] as string);
			Count = Convert.ToUInt32(data["count"]);
		}

		public ZombieType ZombieType { get; private set; }
		public uint Count { get; private set; }
	}
}
