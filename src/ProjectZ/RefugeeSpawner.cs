/*
 * Spawns fleeing refugees at scheduled times during a mission. Setup turns each refugeesInfo entry
 * into a start marker, an exit marker and a spawn time, and finds the marker parent by name. Each
 * Update spawns every pending entry whose time has passed, starts its controller toward the exit,
 * and drops the entry. Cleanup destroys every refugee this spawner created. Setup must run before
 * the first Update, because Update relies on both spawnData and markerParentT.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class RefugeeSpawner : AbstractSpawner {

		private class RefugeeSpawnData {
			public string startLocationName;
			public string exitLocationName;
			public float spawnTime;

			public RefugeeSpawnData(string startLocationName, string exitLocationName, float spawnTime) {
				this.startLocationName = startLocationName;
				this.exitLocationName = exitLocationName;
				this.spawnTime = spawnTime;
			}
		}

		private List<GameObject> refugeeGOs = new List<GameObject>();
		private RefugeeFactory refugeeFactory;
		/// <summary>
		/// Holds only pending spawns; entries are removed once spawned, so each refugee appears
		/// only once.
		/// </summary>
		private List<RefugeeSpawnData> spawnData;
		private Transform markerParentT;

		public RefugeeSpawner(RefugeeFactory refugeeFactory, Mission quest) : base(quest) {
			this.refugeeFactory = refugeeFactory;
		}

		public override void Setup() {
			spawnData = new List<RefugeeSpawnData>();
			foreach (Hashtable refugeeInfo in quest.MissionSpecifics["refugeesInfo"] as ArrayList) {
				string start = refugeeInfo["startLocation"] as string;
				string end = refugeeInfo["exitLocation"] as string;
				float time = System.Convert.ToSingle(refugeeInfo["spawnTime"]);
				spawnData.Add(new RefugeeSpawnData(start, end, time));
			}
			// The scene object named by markerParent holds the start and exit markers that all
			// spawn entries refer to by name.
			markerParentT = GameObject.Find(quest.MissionSpecifics["markerParent"] as string).transform;
		}

		public override void Cleanup() {
			foreach (GameObject refugeeGO in refugeeGOs) {
				Object.Destroy(refugeeGO);
			}
		}

		public override void Start() {
			base.Start();
		}

		public override void Stop() {
			base.Stop();
		}

		/// <summary>
		/// With spawn times 5 and 12, a tick at total time 6 spawns the first, ticks before 12
		/// spawn nothing, and a tick at 12 or later spawns the second; one late tick spawns
		/// everything that is overdue.
		/// </summary>
		public override void Update(TickerTime time) {
			List<RefugeeSpawnData> scheduledSpawns = GetScheduledSpawns(time.TotalTime);
			if (scheduledSpawns == null) {
				return;
			}

			foreach (RefugeeSpawnData spawn in scheduledSpawns) {
				Transform startMarkerT = markerParentT.FindChildRecursively(spawn.startLocationName);
				GameObject refugeeGO = refugeeFactory.CreateRefugee(quest, startMarkerT);
				refugeeGOs.Add(refugeeGO);

				// The refugee prefab must carry a RefugeeController; it receives the mission and
				// the exit marker before Begin is called.
				RefugeeController refugeeController = refugeeGO.GetComponent<RefugeeController>();
				Transform exit = markerParentT.FindChildRecursively(spawn.exitLocationName);
				refugeeController.Init(quest, exit);
				refugeeController.Begin();
			}

			foreach(RefugeeSpawnData spawn in scheduledSpawns) {
				spawnData.Remove(spawn);
			}
		}

		/// <summary>
		/// Returns null rather than an empty list when nothing is due, which Update treats as
		/// nothing to do.
		/// </summary>
		private List<RefugeeSpawnData> GetScheduledSpawns(float time) {
			List<RefugeeSpawnData> scheduledSpawns = null;
			foreach (RefugeeSpawnData spawn in spawnData) {
				if (spawn.spawnTime <= time) {
					if (scheduledSpawns == null) {
						scheduledSpawns = new List<RefugeeSpawnData>();
					}
					scheduledSpawns.Add(spawn);
				}
			}
			return scheduledSpawns;
		}

	}
}
