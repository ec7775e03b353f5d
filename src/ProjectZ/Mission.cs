/*
 * One mission of a series, read from its JSON file: id, number, type, the region scene it is
 * played in, the specifics the scene code reads, the zombie spawn schedule and the recommended
 * bow gear. Format:
 * {"id": "city-1-hunting-1", "number": 1, "type": "survivor", "scene": "city-1-downtown",
 *  "missionSpecifics": {"markerParent": "Survivor Markers", "stuckTime": "4", ...},
 *  "spawnLocations": [{"locationId": "zombie-spawn-1", "spawnEvents": [{"timeOffset": 0,
 *      "zombies": [{"zombieId": "plumber-zombie", "count": 2}]}]}],
 *  "recommendedGears": {"power": 10, "stability": 20.0, "bowSight": 1, "capacity": 10}}
 * Other missionSpecifics keys: suppliesInfo [{"location", "count"}], samplesInfo
 * {"requiredLocations": [...]}, refugeesInfo [{"startLocation", "exitLocation", "spawnTime"}],
 * weather ["rain", "lightning"].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cynora.Types;

namespace Cynora.ProjectZ {
	public class Mission {
		private Dictionary<BowAttributeCode, BaseValue> recommendedGears = new Dictionary<BowAttributeCode, BaseValue>();

		public Mission(string json, RegionData region, Series series) {
			Hashtable data = MiniJSON.jsonDecode(json) as Hashtable;
			Id = data["id"] as string;
			Number = Convert.ToUInt32(data["number"]);
			Type = MissionType.GetMissionType(data["type"] as string);
			Region = region;
			Series = series;
			Scene = region.GetScene(data["scene"] as string);
			MissionSpecifics = data["missionSpecifics"] as Hashtable;

			SpawnLocationInfos = new List<MissionLocationSpawnInfo>();
			foreach (Hashtable location in data["spawnLocations"] as ArrayList) {
				MissionLocationSpawnInfo info = new MissionLocationSpawnInfo(location);
				SpawnLocationInfos.Add(info);
				foreach (MissionSpawnEvent spawnEvent in info.SpawnEvents) {
					foreach (MissionSpawnEventZombieInfo zombies in spawnEvent.ZombieSpawns) {
						ZombieCount += zombies.Count;
					}
				}
			}

			// Kept in attribute order; the value types match Bow.GetAttributeValue, since int and
			// float values refuse to compare with each other.
			Hashtable gears = data["recommendedGears"] as Hashtable;
			foreach (BowAttributeCode attribute in BowAttributeCode.GetAllAttributes()) {
				if (gears == null || !gears.ContainsKey(attribute.Id)) {
					continue;
				}
				if (attribute.Equals(BowAttributeCode.BowSight) || attribute.Equals(BowAttributeCode.Power) || attribute.Equals(BowAttributeCode.QuiverCapacity)) {
					recommendedGears[attribute] = new IntBackedValue(Convert.ToInt32(gears[attribute.Id]));
				} else {
					recommendedGears[attribute] = new FloatBackedValue(Convert.ToSingle(gears[attribute.Id]));
				}
			}
		}

		public string Id { get; private set; }
		public uint Number { get; private set; }
		public MissionType Type { get; private set; }
		public RegionData Region { get; private set; }
		public Series Series { get; private set; }
		public SceneData Scene { get; private set; }
		public Hashtable MissionSpecifics { get; private set; }
		public List<MissionLocationSpawnInfo> SpawnLocationInfos { get; private set; }

		/// <summary>
		/// Every zombie the spawn schedule brings, over all locations and events.
		/// </summary>
		public uint ZombieCount { get; private set; }

		/// <summary>
		/// Set by the GameManager once the mission's end has been processed.
		/// </summary>
		public bool TimeCalculationRun { get; set; }

		public Dictionary<BowAttributeCode, BaseValue> GetRecommendedGears() {
			return recommendedGears;
		}
	}
}
