/*
 * The host's part: what the engine and the missing archer would do around the game's scripts.
 * It lists the regions, registers the prefabs the bundles would hold and the builder of the mission scene, plays the
 * survivor mission of the first region from GameManager.PrepareMission to "MissionEnded", shoots
 * the zombies that come close to the survivor, and prints the messages and HUD labels it saw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cynora.ProjectZ;
using UnityEngine;

/// <summary>
/// Runs as one static pass: the static ended flag is the only state shared between the
/// "MissionEnded" listener and the frame loop in Main, and the loop stops once that flag is set.
/// </summary>
static class Program {
	/// <summary>
	/// Step length handed to Host.Step for every frame of the run; the archer's half-second spacing
	/// below spans five of these steps.
	/// </summary>
	const float Frame = 0.1f;
	static bool ended;

	static void Main() {
		// Set before any other call, so every PlayerPrefs read and write in the run, including the
		// final Save, uses this temporary file.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "projectz-example-prefs.txt");
		// Prefabs, the scene builder and the listeners all have to be in place before
		// PrepareMission, because StartMission broadcasts "MissionStarted" and places characters
		// straight away.
		RegisterPrefabs();
		Host.RegisterScene("city-1-downtown", BuildScene);
		Listen();

		foreach (RegionData region in RegionManager.Instance.GetAllRegions()) {
			Console.WriteLine(string.Format("Region {0} {1} ({2}): {3} hunting, {4} trophy, {5} contract missions", region.Number, region.Name,
				region.IsLocked ? "locked" : "unlocked", region.HuntingSeries.MissionCount, region.TrophySeries.MissionCount, region.ContractKillingSeries.MissionCount));
		}
		// Requires the first region's hunting series to hold a survivor mission; if it has none,
		// Find gives null and the next line throws.
		Mission mission = RegionManager.Instance.GetFirstRegion().HuntingSeries.missions.Find(m => m.Type.Equals(MissionType.Survivor));
		Console.WriteLine("Mission " + mission.Id + " (" + mission.Type + ") in scene " + mission.Scene.Id);
		GameManager.Instance.PrepareMission(mission);
		// PrepareMission only starts an asynchronous scene load, and StartMission looks up the
		// scene's ZombieSpawnManager, so one step is given for the scene to be built first.
		Host.Step(Frame);
		GameManager.Instance.StartMission();

		// Index 0 requires the assembler to have placed a survivor and BuildScene to have made its
		// single archer.
		SurvivorController survivor = UnityEngine.Object.FindObjectsOfType<SurvivorController>()[0];
		ArcherController archer = UnityEngine.Object.FindObjectsOfType<ArcherController>()[0];
		SurvivorState state = survivor.state;
		Say("survivor is " + state + " at the survivor marker");
		// Holds the last text printed for each label, so only first sightings and changes are
		// printed.
		var labels = new Dictionary<UILabel, string>();
		// HashSet.Add returns false for a zombie already seen, so each zombie sends the trigger
		// contact at most once.
		var touched = new HashSet<GameObject>();
		float nextShot = 0f;
		while (!ended && Time.time < 60f) {
			Host.Step(Frame);
			if (survivor.state != state) {
				state = survivor.state;
				Say("survivor is now " + state);
			}
			// Iterates a copy, so the loop is unaffected if a hit below changes the live
			// collection.
			foreach (GameObject zombie in ZombiePoolManager.Instance.AliveZombies.ToArray()) {
				float distance = Vector3.Distance(zombie.transform.position, survivor.transform.position);
				// The engine's trigger contact between a zombie and the survivor's attack trigger.
				if (distance < 1.5f && touched.Add(zombie)) {
					survivor.GetComponentInChildren<AttackSurvivor>().gameObject.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
				}
				// The archer: one arrow every half second at a zombie within 8 units of the survivor.
				if (distance < 8f && Time.time >= nextShot && archer.arrowsLeft > 0) {
					// Example: a shot at 3.0s blocks the next until 3.5s. With 12 arrows in
					// BuildScene, at most 12 shots of 50 damage each are made.
					nextShot = Time.time + 0.5f;
					archer.arrowsLeft--;
					// Broadcast after the decrement, so a listener that reads arrowsLeft sees the
					// new count.
					Messenger.Broadcast("ArrowReleased");
					// The Head child holds the only Rigidbody in a zombie prefab, so this finds
					// the head.
					Rigidbody head = zombie.GetComponentInChildren<Rigidbody>();
					zombie.GetComponent<ZombieLegacyController>().Hit(new ZombieHitInfo { damage = 50f, damagedPart = ZombiePart.Head, damagedPartRigidbody = head, point = head.transform.position });
				}
			}
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
				// TryGetValue fails for a label not seen before, so every new label is printed
				// once.
				if (!labels.TryGetValue(label, out string text) || text != label.text) {
					labels[label] = label.text;
					Say("label " + label.name + ": " + label.text);
				}
			}
		}
		// Writes the preferences changed during the run to the temporary file.
		PlayerPrefs.Save();
	}

	static void Say(string line) {
		// The time is right-aligned in five characters with one decimal: 12.5 seconds prints as "[
		// 12.5s]".
		Console.WriteLine(string.Format("[{0,5:0.0}s] {1}", Time.time, line));
	}

	static void Listen() {
		// Each listener's type arguments must match those the broadcaster uses for the same
		// message name.
		Messenger.AddListener<Mission>("MissionStarted", m => Say("MissionStarted " + m.Id));
		Messenger.AddListener<GameObject>("ZombieSpawned", z => Say("ZombieSpawned " + z.name + " at " + z.transform.position));
		Messenger.AddListener<Transform, float, ZombiePart>("OnZombieHit", (part, health, zombiePart) => Say("OnZombieHit " + zombiePart + ", health " + health));
		Messenger.AddListener<GameObject, ZombieType, ZombiePart>("ZombieDead", (z, type, part) => Say("ZombieDead " + type.Id));
		Messenger.AddListener<TargetDeathEventArgs>("TargetKilled", e => Say("TargetKilled by " + e.Reason));
		Messenger.AddListener("TargetActivityFinished", () => Say("TargetActivityFinished"));
		Messenger.AddListener("ZombieSpawnsDone", () => Say("ZombieSpawnsDone"));
		Messenger.AddListener("MissionStop", () => Say("MissionStop"));
		Messenger.AddListener<MissionEndEventArgs>("MissionEnded", e => {
			ended = true;
			Say("MissionEnded: " + e.Mission.Id + (e.MissionSuccess ? " won" : " lost"));
		});
	}

	// Prefabs are built inactive, as stored assets: none of their scripts runs until placed.
	static GameObject Prefab(string asset, string tag) {
		GameObject go = new GameObject(asset);
		go.tag = tag;
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The position is local, so a child is placed relative to its parent's origin.
	/// </summary>
	static GameObject Child(GameObject parent, string name, string tag, Vector3 position) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	static void Register(string asset, GameObject prefab) {
		AssetBundle.Register(asset, prefab);
		// Activated only after registering, so the scripts on the prefab object wake once all its
		// components and children are in place.
		prefab.SetActive(true);
	}

	static void RegisterPrefabs() {
		GameObject survivorPrefab = Prefab("survivor", "Untagged");
		// The Attack Trigger child at the origin receives the contact messages sent from Main.
		survivorPrefab.AddComponent<NavMeshAgent>().speed = 1f;
		survivorPrefab.AddComponent<SurvivorLocomotionController>().stoppingDistance = 0.3f;
		survivorPrefab.AddComponent<SurvivorController>();
		Child(survivorPrefab, "Hit Box", "Untagged", Vector3.up).AddComponent<ArrowHitDetector>();
		Child(survivorPrefab, "Attack Trigger", "Untagged", Vector3.zero).AddComponent<AttackSurvivor>();
		Register("city-1/survivor", survivorPrefab);

		// A PlumberZombie moves at speed 2 and a RunningPlumberZombie at 3; each prefab is
		// registered under its type's Id.
		foreach (ZombieType type in new[] { ZombieType.PlumberZombie, ZombieType.RunningPlumberZombie }) {
			GameObject zombie = Prefab(type.Id, Tags.Zombie);
			zombie.AddComponent<NavMeshAgent>().speed = type == ZombieType.PlumberZombie ? 2f : 3f;
			zombie.AddComponent<ZombieLegacyController>();
			zombie.AddComponent<BoxCollider>();
			// Both the root and the Head carry the Zombie tag; the Head sits 1.7 units up.
			Child(zombie, "Head", Tags.Zombie, new Vector3(0f, 1.7f, 0f)).AddComponent<Rigidbody>();
			Register(type.Id, zombie);
		}
	}

	static void BuildScene() {
		GameObject cameras = new GameObject("Cameras");
		Child(cameras, "Main Camera", "MainCamera", new Vector3(0f, 2f, -10f)).AddComponent<Camera>();
		new GameObject("Mission Parent");
		// This single archer is the one Main takes; its 12 arrows cap the number of shots.
		new GameObject("Archer").AddComponent<ArcherController>().arrowsLeft = 12;

		GameObject markers = new GameObject("Survivor Markers");
		Child(markers, "survivor-marker", Tags.SurvivorMarker, Vector3.zero);
		// The target lies 10 units ahead of the survivor marker along z.
		Child(markers, "survivor-target", Tags.SurvivorTarget, new Vector3(0f, 0f, 10f));
		Child(markers, "zombie-spawn-1", "Untagged", new Vector3(20f, 0f, 5f));
		Child(markers, "zombie-spawn-2", "Untagged", new Vector3(-30f, 0f, 10f));

		// Held until GameManager starts it with the mission.
		new GameObject("Zombie Spawns").AddComponent<ZombieSpawnManager>().enabled = false;

		GameObject hud = new GameObject("HUD");
		UIHUDScreenZombieCountController zombieCount = hud.AddComponent<UIHUDScreenZombieCountController>();
		// The HUD controllers write into these labels, and Main's loop prints their changes.
		zombieCount.lbZombieCountText = Child(hud, "Zombies", "Untagged", Vector3.zero).AddComponent<UILabel>();
		UIHUDScreenArrowCountController arrowCount = hud.AddComponent<UIHUDScreenArrowCountController>();
		arrowCount.lbArrowCount = Child(hud, "Arrows", "Untagged", Vector3.zero).AddComponent<UILabel>();
	}
}
