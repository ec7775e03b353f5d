/*
 * Spawns a mission's zombies on a timed schedule. StartMission flattens the mission's spawn
 * locations, events and zombie groups into a list of entries, each due at a time offset, and
 * starts a stopwatch. Each Update spawns every due entry from the zombie pool at its marker and
 * drops it. Once no entries and no live zombies remain, it broadcasts the end of spawning and of
 * the mission and disables itself. Pause and resume messages pause the stopwatch, so paused time
 * never counts toward spawn times.
 */
using Cynora.Behaviours;
using Cynora.Utils;
using UnityEngine;

namespace Cynora.ProjectZ {
	/// <summary>
	/// One group of zombies of a single type, due at one location. spawnTime is compared with the
	/// seconds elapsed on the spawn stopwatch.
	/// </summary>
	class SpawnScheduleEntry {
		public float spawnTime;
		public string spawnLocationId;
		public ZombieType zombieType;
		public uint zombieCount;
	}
	
	public class ZombieSpawnManager : MonoBehaviour {
		private Mission mission;
		private System.Collections.Generic.List<SpawnScheduleEntry> spawnEntries = new System.Collections.Generic.List<SpawnScheduleEntry>();
		private Stopwatch spawnTimer = new Stopwatch();
		private bool shouldSpawn;
		private GameObject parentMission;
		
		private void Awake () {
			// Register for game pause/game resume events
			Messenger.AddListener( "GamePaused", OnGamePause );
			Messenger.AddListener( "GameResumed", OnGameResume );
		}
		
		/// <summary>
		/// Update reads the mission, so this must run before the component's first Update.
		/// </summary>
		public void StartMission( Mission mission ) {
			this.mission = mission;
			parentMission = GameObject.Find("Mission Parent");
			UpdateSpawnSchedule();
			shouldSpawn = true;
			spawnTimer.Start();
		}
		
		public void StopMission() {
			// Stops new spawns only; the end-of-mission check in Update keeps running.
			shouldSpawn = false;
		}
		
		public int SpawnsLeft {
			get { return spawnEntries.Count; }
		}
		
		public int ZombiesLeft {
			get {
				// Counts the zombies still waiting in the schedule, not those already alive.
				uint count = 0;
				spawnEntries.ForEach( ( SpawnScheduleEntry se ) => { count += se.zombieCount; } );
				return System.Convert.ToInt32( count );
			}
		}
		
		private void Update() {	
			
			// Condition: route player redirection to scoring in mission with timer stop conditions (not enough time) or no survive (no zombies to create)
			if( mission.TimeCalculationRun ) {
				if( mission.Type.Equals( MissionType.Scientist ) || mission.Type.Equals( MissionType.SupplyCollector ) || mission.Type.Equals( MissionType.Survivor ) ) {
					return;
				}
			}
			
			if( spawnEntries.Count == 0 && UnityPersistentSingleton<ZombiePoolManager>.Instance.AliveZombies.Count == 0 ) {
				// We should only get to this part of the code once
				Messenger.Broadcast( "ZombieSpawnsDone" );
				Messenger.Broadcast( "MissionStop" );
				enabled = false;
			}
			
			if( !shouldSpawn ) {
				return;
			}
			
			float elapsed = spawnTimer.ElapsedTime;
			
			System.Collections.Generic.List<SpawnScheduleEntry> itemsToRemove = new System.Collections.Generic.List<SpawnScheduleEntry>();
			
			foreach( SpawnScheduleEntry entry in spawnEntries ) {
				// Every entry whose time has passed spawns in the same frame: with entries at 0, 5
				// and 5 s and 5.2 s elapsed, all three spawn at once.
				if( entry.spawnTime <= elapsed ) {
					string parent = mission.MissionSpecifics["markerParent"] as string;
					// Get the position to spawn the zombies at
					GameObject spawnLocationParent = GameObject.Find( parent );
					// The marker parent is named by the mission's markerParent specific. The spawn
					// point is its descendant named by the entry's location id.
					Vector3 position = spawnLocationParent.transform.FindChildRecursively( entry.spawnLocationId ).position;
					Quaternion rotation = spawnLocationParent.transform.FindChildRecursively( entry.spawnLocationId ).rotation;
					
					// Spawn the zombies
					for( uint i=0; i<entry.zombieCount; i++ ) {
						GameObject zombie = UnityPersistentSingleton<ZombiePoolManager>.Instance.SpawnZombie( entry.zombieType, position, rotation );
						// Spawned zombies go under the Mission Parent object found in
						// StartMission.
						zombie.transform.parent = parentMission.transform;
						// Apply the mission to the zombie for doing things like scale delta
						ZombieLegacyController legacy = zombie.GetComponent<ZombieLegacyController>();
						legacy.SetMission(mission);
						Messenger.Broadcast<GameObject> ( "ZombieSpawned", zombie);
					}
					
					// Remove the entry now that it has been spawned
					itemsToRemove.Add( entry );
				}
			}
			
			// Pull them out after the fact so we don't corrupt the underlying array as we are modifying it
			foreach( SpawnScheduleEntry item in itemsToRemove ) {
				spawnEntries.Remove( item );
			}
		}
		
		private void UpdateSpawnSchedule() {
			// Rebuilding clears any entries left from an earlier mission.
			spawnEntries.Clear();
			
			foreach( MissionLocationSpawnInfo location in mission.SpawnLocationInfos ) {
				string locationId = location.LocationId;
				
				foreach( MissionSpawnEvent spawnEvent in location.SpawnEvents ) {
					float spawnTimeOffset = spawnEvent.SpawnTimeOffset;
					
					foreach( MissionSpawnEventZombieInfo zombieGroup in spawnEvent.ZombieSpawns ) {
						SpawnScheduleEntry entry = new SpawnScheduleEntry {
							spawnTime = spawnTimeOffset,
							spawnLocationId = locationId,
							zombieType = zombieGroup.ZombieType,
							zombieCount = zombieGroup.Count

						};
						
						spawnEntries.Add( entry );
					}
				}
			}
		}
		
		private void OnGamePause() {
			spawnTimer.Pause();
		}
		
		private void OnGameResume() {
			spawnTimer.Resume();
		}
		
		private System.Collections.IEnumerator PauseZombieAfter ( ZombieLegacyController zombie, float duration ) {
			yield return new WaitForSeconds( duration );
			zombie.Pause();
		}
		
		private void OnDestroy() {
			Messenger.RemoveListener( "GamePaused", OnGamePause );
			Messenger.RemoveListener( "GameResumed", OnGameResume );
		}
	}
}
