/*
 * The spawn events of one mission at one spawn marker, named by LocationId under the mission's
 * marker parent.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class MissionLocationSpawnInfo {
		public MissionLocationSpawnInfo(Hashtable data) {
			LocationId = data["locationId"] as string;
			SpawnEvents = new List<MissionSpawnEvent>();
			foreach (Hashtable spawnEvent in data["spawnEvents"] as ArrayList) {
				SpawnEvents.Add(new MissionSpawnEvent(spawnEvent));
			}
		}

		public string LocationId { get; private set; }
		public List<MissionSpawnEvent> SpawnEvents { get; private set; }
	}
}
