/*
 * The mission scene run as the engine would: prefabs registered
 * as the bundles hold them, the mission scene built, GameManager starting the shipped missions of
 * the regions, Host.Step frames, and the host delivering animation events, trigger contacts and
 * the missing archer's hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cynora.GUI.nGUI;
using Cynora.ProjectZ;
using UnityEngine;
using Xunit;

public class SceneTests : IDisposable {
	/// <summary>
	/// Names of the broadcast messages in the order they arrive, filled by the listeners added in
	/// the constructor.
	/// </summary>
	readonly List<string> seen = new List<string>();
	/// <summary>
	/// Set by the MissionEnded listener; Run stops early once it is set.
	/// </summary>
	MissionEndEventArgs end;
	RegionData city1;

	// A mission type of no assembler (the shipped data names only the six known ones).
	static readonly object Convoy = typeof(MissionType).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null).Invoke(new object[] { "convoy" });

	/// <summary>
	/// The listeners are added after Messenger.Cleanup, so they stay in place for the whole fact.
	/// </summary>
	public SceneTests() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
		Messenger.AddListener<Mission>("MissionStarted", m => seen.Add("MissionStarted"));
		Messenger.AddListener("TargetActivityFinished", () => seen.Add("TargetActivityFinished"));
		Messenger.AddListener<MissionEndEventArgs>("MissionEnded", e => { end = e; seen.Add("MissionEnded"); });
		city1 = RegionManager.Instance.GetFirstRegion();
	}

	public void Dispose() {
		Host.Reset();
		Messenger.Cleanup();
	}

	/// <summary>
	/// Objects lie on the ground plane, with only x and z set. The position is assigned after
	/// parenting and is a world position, so the parent does not offset it.
	/// </summary>
	static GameObject Node(string name, GameObject parent = null, float x = 0f, float z = 0f, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}

	// Built inactive, so none of its scripts runs before a copy is placed.
	static void Prefab(string asset, Action<GameObject> build, string tag = "Untagged") {
		// Activating only after registration leaves the registered object active, so copies made
		// from it start active.
		GameObject go = new GameObject(asset);
		go.tag = tag;
		go.SetActive(false);
		build(go);
		AssetBundle.Register(asset, go);
		go.SetActive(true);
	}

	/// <summary>
	/// Registers every prefab the missions load, keyed by asset path: survivor, collector, two
	/// supply stacks, one per zombie type, and the refugees.
	/// </summary>
	static void RegisterPrefabs() {
		Prefab("city-1/survivor", go => {
			go.AddComponent<NavMeshAgent>().speed = 1f;
			go.AddComponent<SurvivorLocomotionController>().stoppingDistance = 0.3f;
			go.AddComponent<SurvivorController>();
			Node("hit box", go).AddComponent<ArrowHitDetector>();
			Node("attack trigger", go).AddComponent<AttackSurvivor>();
		});
		Prefab("city-1/supply-collector", go => {
			go.AddComponent<NavMeshAgent>().speed = 5f;
			go.AddComponent<SupplyCollectorLocomotionController>();
			go.AddComponent<SupplyCollectorController>().supplyParent = Node("hand", go).transform;
		});
		for (int height = 2; height <= 3; height++) {
			Prefab("city-1/supply-stack-" + height, go => {
				go.AddComponent<BoxCollider>();
				// The crate count comes from the last character of the asset name. supply-stack-2
				// gets crates at heights 0 and 1, and supply-stack-3 gets crates at heights 0 to
				// 2.
				go.AddComponent<SupplyStackController>().supplies = Enumerable.Range(0, go.name.Last() - '0')
					.Select(h => { SupplyController s = Node("crate", go).AddComponent<SupplyController>(); s.height = h; return s; }).ToArray();
			}, Tags.SupplyStack);
		}
		// Each zombie gets a Rigidbody child named head, which the hit calls pass as the damaged
		// part's body.
		foreach (ZombieType type in ZombieType.GetAllZombieTypes()) {
			Prefab(type.Id, go => {
				go.AddComponent<NavMeshAgent>().speed = 2f;
				go.AddComponent<ZombieLegacyController>();
				go.AddComponent<BoxCollider>();
				Node("head", go).AddComponent<Rigidbody>();
			}, Tags.Zombie);
		}
		foreach (string refugee in new[] { "city-1/refugee-1", "city-1/refugee-2", "city-2/refugee-1", "city-2/refugee-2" }) {
			Prefab(refugee, go => go.AddComponent<RefugeeController>());
		}
	}

	/// <summary>
	/// Every marker group gets the same two zombie spawns, at x = 20 and x = -40, so the same spawn
	/// ids resolve under whichever marker parent a mission names. Each group then gets the markers
	/// of its own kind.
	/// </summary>
	static void BuildScene() {
		Node("Main Camera", Node("Cameras"), 0f, -10f, "MainCamera").AddComponent<Camera>();
		Node("Mission Parent");
		Node("Zombie Spawns").AddComponent<ZombieSpawnManager>().enabled = false;
		foreach (string kind in new[] { "Survivor", "Scientist", "Supply", "Safehouse", "Bait", "Refugee" }) {
			GameObject markers = Node(kind + " Markers");
			Node("zombie-spawn-1", markers, 20f, 0f);
			Node("zombie-spawn-2", markers, -40f, 0f);
		}
		GameObject p = GameObject.Find("Survivor Markers");
		Node("survivor-marker", p, 0f, 0f, Tags.SurvivorMarker);
		Node("survivor-target", p, 0f, 12f, Tags.SurvivorTarget);
		p = GameObject.Find("Scientist Markers");
		Node("scientist-marker", p, 2f, 2f, Tags.ScientistMarker);
		Node("sample-1", p, 3f, 0f);
		Node("sample-2", p, 0f, 3f);
		p = GameObject.Find("Supply Markers");
		Node("collector-marker", p, 0f, 0f, Tags.SupplyCollectorMarker);
		Node("supply-1", p, 0f, 8f);
		Node("supply-2", p, 4f, 0f);
		// The supply and bait groups each get a car. The collector fact expects the bait car to be
		// inactive during its mission.
		Car(p, -4f);
		Car(GameObject.Find("Bait Markers"), -20f);
		Node("safehouse-marker", GameObject.Find("Safehouse Markers"), 5f, 5f, Tags.SafehouseMarker);
		p = GameObject.Find("Refugee Markers");
		Node("refugee-start-1", p, 10f, 0f);
		Node("refugee-start-2", p, -10f, 0f);
		Node("refugee-exit-1", p, 0f, 30f);
	}

	/// <summary>
	/// The three unload slots are children at the car's position; the collector fact counts the
	/// crates in each slot.
	/// </summary>
	static void Car(GameObject parent, float x) {
		GameObject car = Node("car", parent, x, 0f, Tags.SupplyUnloadTarget);
		car.AddComponent<BoxCollider>();
		car.AddComponent<SupplyCarController>().supplyUnloadSlots = new[] { Node("slot-0", car, x), Node("slot-1", car, x), Node("slot-2", car, x) };
	}

	// PrepareMission loads the scene, a briefing frame passes, then the mission starts.
	void Start(Mission mission) {
		// The prefabs and the scene builder must be registered before PrepareMission, which loads
		// the scene by its id.
		RegisterPrefabs();
		Host.RegisterScene(mission.Scene.Id, BuildScene);
		GameManager.Instance.PrepareMission(mission);
		Host.Step(0.1f);
		GameManager.Instance.StartMission();
	}

	void Run(float seconds, Action host = null) {
		// Steps 0.1 s frames for about the given game time and stops early once the mission has
		// ended. The 0.05 margin keeps float drift from adding an extra frame. Run(1f) from time 0
		// sets the limit at 0.95 and steps exactly ten frames. host runs after each frame to do
		// what the engine would.
		for (float until = Time.time + seconds - 0.05f; Time.time < until && end == null;) {
			Host.Step(0.1f);
			host?.Invoke();
		}
	}

	/// <summary>
	/// Single throws unless exactly one live object of the type exists.
	/// </summary>
	static T One<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType<T>().Single();
	}

	/// <summary>
	/// Formats an object as its name without "(Clone)" plus its x,z position, the form the expected
	/// strings use.
	/// </summary>
	static string Where(GameObject go) {
		return go.name.Replace("(Clone)", "") + "@" + go.transform.position.x + "," + go.transform.position.z;
	}

	[Fact]
	public void StartPlaysTheFirstRegionsSurvivorMissionToAWin() {
		Mission mission = city1.HuntingSeries.missions.Find(m => m.Type.Equals(MissionType.Survivor));
		int hits = 0;
		Messenger.AddListener<GameObject, ZombieType, ZombiePart>("ZombieDead", (z, t, p) => seen.Add("ZombieDead"));
		Start(mission);
		Assert.Equal(mission.Scene.Id, Application.loadedLevelName);
		Assert.Same(mission, GameManager.Instance.lastMission);
		SurvivorController survivor = One<SurvivorController>();

		// The archer shoots each zombie that comes within 8 units of the survivor.
		Run(40f, () => {
			// ToArray copies the list, because a hit can kill a zombie while the loop is running.
			foreach (GameObject zombie in ZombiePoolManager.Instance.AliveZombies.ToArray()) {
				if (Vector3.Distance(zombie.transform.position, survivor.transform.position) < 8f) {
					hits++;
					zombie.GetComponent<ZombieLegacyController>().Hit(new ZombieHitInfo { damage = 60f, damagedPart = ZombiePart.Head, damagedPartRigidbody = zombie.GetComponentInChildren<Rigidbody>() });
				}
			}
		});

		// The mission is won with the survivor standing within 0.5 of its target. ZombieDead
		// messages are filtered out because their number depends on the hits.
		Assert.True(end.MissionSuccess);
		Assert.Same(mission, end.Mission);
		Assert.Equal(SurvivorState.StandUp, survivor.state);
		Assert.True(Vector3.Distance(survivor.transform.position, GameObject.FindGameObjectWithTag(Tags.SurvivorTarget).transform.position) <= 0.5f);
		Assert.Equal(new[] { "MissionStarted", "TargetActivityFinished", "MissionEnded" }, seen.Where(s => s != "ZombieDead"));
		Assert.True(hits > 0 && seen.Contains("ZombieDead"));
		Assert.True(mission.TimeCalculationRun);
		// A win leaves 0 under the series' current-mission key, while the loss fact finds no key
		// at all.
		Assert.Equal(0, PlayerPrefs.GetInt("city-1_hunting_currentMission", -1));
	}

	[Fact]
	public void EachMissionTypeAssemblesAtItsMarkersFromTheRegionsMappings() {
		// The scientist, safehouse and dead-zombie assets are plain objects, because only names
		// and positions are checked.
		RegisterPrefabs();
		foreach (string asset in new[] { "city-1/scientist", "city-1/safehouse", "city-1/dead-zombie-1", "city-1/dead-zombie-2", "city-2/safehouse" }) {
			AssetBundle.Register(asset, new GameObject(asset));
		}
		BuildScene();
		RegionData city2 = RegionManager.Instance.GetAllRegions()[1];
		// Each expected string is the characters, then "#", then the props, each written as
		// name@x,z. dead-zombie-[12] is a regex class because either dead zombie may be placed at
		// each sample.
		var expected = new Dictionary<Mission, string> {
			{ city1.HuntingSeries.missions[0], "city-1/survivor@0,0#" },
			{ city1.HuntingSeries.missions[1], "city-1/scientist@2,2#city-1/dead-zombie-[12]@3,0 city-1/dead-zombie-[12]@0,3" },
			{ city1.HuntingSeries.missions[2], "city-1/supply-collector@0,0#city-1/supply-stack-3@0,8 city-1/supply-stack-2@4,0" },
			{ city1.TrophySeries.missions[0], "#city-1/safehouse@5,5" },
			{ city1.TrophySeries.missions[1], "#" },
			{ city1.ContractKillingSeries.missions[0], "#" },
			{ new[] { city2.HuntingSeries, city2.TrophySeries }.SelectMany(s => s.missions).First(m => m.Type.Equals(MissionType.Safehouse)), "#city-2/safehouse@5,5" },
		};
		// All six distinct mission types appear, so every assembler is exercised.
		Assert.Equal(6, expected.Keys.Select(m => m.Type).Distinct().Count());
		foreach (var pair in expected) {
			AbstractQuestAssembler assembler = QuestAssemblerFactory.GetQuestAssembler(pair.Key);
			assembler.Assemble();
			// The anchored pattern must match the whole string.
			Assert.Matches("^" + pair.Value + "$", string.Join(" ", assembler.Characters.Select(Where)) + "#" + string.Join(" ", assembler.Props.Select(Where)));
			// Every type except safehouse places its props under Mission Parent.
			if (!pair.Key.Type.Equals(MissionType.Safehouse)) {
				Assert.All(assembler.Props, prop => Assert.Equal("Mission Parent", prop.transform.parent.name));
			}
		}

		// A type no assembler knows is refused, naming the type.
		Mission convoy = new Mission("{\"id\": \"x\", \"number\": 9, \"type\": \"" + Convoy + "\", \"scene\": \"city-1-downtown\", \"spawnLocations\": []}", city1, city1.HuntingSeries);
		// A type no assembler handles fails at GetQuestAssembler, and the message names the type.
		Assert.Equal("Cannot build QuestAssembler: Unsupported quest type 'convoy'", Assert.Throws<ArgumentException>(() => QuestAssemblerFactory.GetQuestAssembler(convoy)).Message);
	}

	static readonly int StandUp = Animator.StringToHash("StandUp");

	[Fact]
	public void SurvivorStaysStuckForTheMissionsTimeLessPausesThenStandsUp() {
		Start(city1.HuntingSeries.missions[0]);
		SurvivorController survivor = One<SurvivorController>();
		Animator animator = survivor.GetComponent<Animator>();

		// Stuck time "4" counts from the start; the assembler's 0.25 s hold and a 3 s pause don't.
		Run(2f);
		survivor.gameObject.SendMessage("OnStuckStart");
		// The hit box collider is 1 tall while stuck and 2 after OnStandup.
		Assert.Equal(1f, survivor.GetComponentInChildren<ArrowHitDetector>().ColliderHeight);
		survivor.Pause();
		Run(3f);
		survivor.Resume();
		Run(2.1f);
		Assert.False(animator.WasTriggered(StandUp));
		Run(0.5f);
		Assert.True(animator.WasTriggered(StandUp));
		Assert.Equal(SurvivorState.StandUp, survivor.state);
		survivor.gameObject.SendMessage("OnStandup");
		Assert.Equal(2f, survivor.GetComponentInChildren<ArrowHitDetector>().ColliderHeight);
	}

	[Fact]
	public void SurvivorWithoutAStuckTimeStaysStuckTenSeconds() {
		// With no stuck time in the mission data, the survivor stays stuck for 10 s. There is no
		// StandUp at 10.2 s, but there is one by 10.7 s.
		Start(new Mission("{\"id\": \"s\", \"number\": 1, \"type\": \"survivor\", \"scene\": \"city-1-downtown\", \"missionSpecifics\": {\"markerParent\": \"Survivor Markers\"}, \"spawnLocations\": [{\"locationId\": \"zombie-spawn-2\", \"spawnEvents\": [{\"timeOffset\": 60, \"zombies\": [{\"zombieId\": \"plumber-zombie\", \"count\": 1}]}]}]}", city1, city1.HuntingSeries));
		Animator animator = One<SurvivorController>().GetComponent<Animator>();
		Run(10.2f);
		Assert.False(animator.WasTriggered(StandUp));
		Run(0.5f);
		Assert.True(animator.WasTriggered(StandUp));
	}

	[Fact]
	public void MissionEndsOnceAndIsLostWhenItsTargetIsKilled() {
		Mission mission = city1.HuntingSeries.missions[0];
		Start(mission);
		Run(0.5f);
		// One arrow hitting the survivor ends the mission as a loss straight away.
		One<SurvivorController>().HitByArrow(new GameObject("arrow"));
		Assert.False(end.MissionSuccess);
		Assert.True(mission.TimeCalculationRun);
		// Later target-finished and stop messages do not end it again, so MissionEnded is seen
		// once, and the loss stores no current-mission key.
		Messenger.Broadcast("TargetActivityFinished");
		Messenger.Broadcast("MissionStop");
		Assert.Single(seen, "MissionEnded");
		Assert.False(PlayerPrefs.HasKey("city-1_hunting_currentMission"));
	}

	static readonly int SupplyHeight = Animator.StringToHash("Supply Height");

	[Fact]
	public void CollectorCarriesEverySupplyNearestStackFirstToTheCarsSlotsInTurn() {
		Start(city1.HuntingSeries.missions[2]);
		SupplyCollectorController collector = One<SupplyCollectorController>();
		Animator animator = collector.GetComponent<Animator>();
		GameObject car = GameObject.Find("Supply Markers").transform.FindChildRecursively("car").gameObject;
		Assert.False(GameObject.Find("Bait Markers").transform.FindChildRecursively("car").gameObject.activeSelf);

		// Fear flags follow the nearest zombie: none within 15, one within 15, one within 5.
		Host.Step(0.1f);
		// fear lists every flag that is set, so exactly one flag is expected at each distance: 10
		// is within 15, and 3 is within 5.
		Func<string> fear = () => string.Join(",", new[] { "Area Clear", "Tense Up", "Cower" }.Where(f => animator.GetBool(Animator.StringToHash(f))));
		Assert.Equal("Area Clear", fear());
		List<GameObject> zombies = ZombiePoolManager.Instance.AliveZombies;
		zombies[0].transform.position = collector.transform.position + new Vector3(10f, 0f, 0f);
		Host.Step(0.1f);
		Assert.Equal("Tense Up", fear());
		zombies[0].transform.position = collector.transform.position + new Vector3(3f, 0f, 0f);
		Host.Step(0.1f);
		Assert.Equal("Cower", fear());
		// The zombies are moved far off so none is near the collector for the rest of the fact.
		zombies.ForEach(z => z.transform.position = new Vector3(200f, 0f, 0f));

		// Stopped and then resumed, the collector walks on.
		SupplyCollectorLocomotionController legs = collector.GetComponent<SupplyCollectorLocomotionController>();
		Run(0.3f);
		Vector3 stoppedAt = collector.transform.position;
		// Stop followed straight away by Resume must leave the collector moving on the next frame.
		legs.Stop();
		legs.Resume();
		Host.Step(0.1f);
		Assert.NotEqual(stoppedAt, collector.transform.position);

		// The engine's trigger contacts and the pickup animation's events.
		var picked = new List<string>();
		Transform hand = collector.supplyParent;
		// With an empty hand, the loop touches any stack within 1.2 units and fires the pickup
		// animation's events. With a supply in hand, it touches the car once within 1.2.
		Run(40f, () => {
			if (hand.childCount == 0) {
				SupplyStackController stack = UnityEngine.Object.FindObjectsOfType<SupplyStackController>().FirstOrDefault(s => Vector3.Distance(s.transform.position, collector.transform.position) < 1.2f);
				if (stack != null) {
					collector.gameObject.SendMessage("OnTriggerEnter", stack.GetComponent<Collider>());
					// Supply Height is read at contact, before the pickup, so it gives the height
					// of the crate about to be taken: the top one first.
					picked.Add(Where(stack.gameObject) + ":" + animator.GetInteger(SupplyHeight));
					collector.gameObject.SendMessage("OnPickupSupply");
					collector.gameObject.SendMessage("OnSupplyReady");
				}
			} else if (Vector3.Distance(car.transform.position, collector.transform.position) < 1.2f) {
				collector.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
			}
		});

		// The stack at (4,0) is nearer the start than the one at (0,8), 4 against 8, so it is
		// emptied first, top crate down. The five supplies fill slots 0, 1, 2 in turn, giving 2,
		// 2, 1.
		Assert.Equal(new[] { "city-1/supply-stack-2@4,0:1", "city-1/supply-stack-2@4,0:0", "city-1/supply-stack-3@0,8:2", "city-1/supply-stack-3@0,8:1", "city-1/supply-stack-3@0,8:0" }, picked);
		Assert.Equal(new[] { 2, 2, 1 }, car.GetComponent<SupplyCarController>().supplyUnloadSlots.Select(slot => slot.transform.childCount));
		Assert.True(end.MissionSuccess);
		Assert.Contains("TargetActivityFinished", seen);
	}

	[Fact]
	public void RefugeesAppearOnTimeRunToTheirExitAndGoWhenTheMissionEnds() {
		Mission mission = RegionManager.Instance.GetAllRegions()[1].HuntingSeries.missions.Find(m => m.Type.Equals(MissionType.ChasingRefugees));
		Start(mission);
		// No refugee exists at 1.8 s. By 2.1 s the first one stands near refugee-start-1 at (10,
		// 0).
		Run(1.8f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<RefugeeController>());
		Run(0.3f);
		GameObject first = One<RefugeeController>().gameObject;
		Assert.True(Vector3.Distance(first.transform.position, new Vector3(10f, 0f, 0f)) < 1f);
		// About six seconds later the second appears near (-10, 0), and four more seconds bring
		// the first to the exit at (0, 30).
		Run(6f);
		GameObject second = UnityEngine.Object.FindObjectsOfType<RefugeeController>().Single(r => r.gameObject != first).gameObject;
		Assert.True(Vector3.Distance(second.transform.position, new Vector3(-10f, 0f, 0f)) < 1f);
		Run(4f);
		Assert.True(Vector3.Distance(first.transform.position, new Vector3(0f, 0f, 30f)) < 0.01f);

		// The archer kills every zombie; the spawns end the mission and its refugees go.
		Run(1f, () => ZombiePoolManager.Instance.AliveZombies.ToList().ForEach(z => z.GetComponent<ZombieLegacyController>().Hit(new ZombieHitInfo { damage = 500f, damagedPartRigidbody = z.GetComponentInChildren<Rigidbody>() })));
		Host.Step(0.1f);
		Assert.True(end.MissionSuccess);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<RefugeeController>());
	}

	[Fact]
	public void PausingTheGameHoldsCharactersZombiesTickerSpawnsMissionTimerAndWeather() {
		Start(city1.HuntingSeries.missions[0]);
		SurvivorController survivor = One<SurvivorController>();
		UILabel time = Node("time", Node("timer widget")).AddComponent<UILabel>();
		MissionTimer timer = time.gameObject.AddComponent<MissionTimer>();
		Node("lightning").AddComponent<Light>();
		LightningController lightning = GameObject.Find("lightning").AddComponent<LightningController>();
		Host.Step(0.1f);
		timer.StartTimer(60f);
		Run(0.8f);

		// Stuck time "4": 0.65 s of it has run (after the assembler's 0.25 s hold).
		Assert.False(Ticker.Instance.Paused);
		GameManager.Instance.PauseGame();
		Transform zombie = ZombiePoolManager.Instance.AliveZombies[0].transform;
		Vector3 held = zombie.position;
		Run(10f);
		Assert.Equal(SurvivorState.Stuck, survivor.state);
		Assert.Equal(held, zombie.position);
		Assert.True(Ticker.Instance.Paused);
		Assert.Equal(2, ZombiePoolManager.Instance.AliveZombies.Count);
		Assert.Equal("01:00", time.text);
		Assert.False(lightning.enabled);

		GameManager.Instance.ResumeGame();
		// 0.65 s of stuck time ran before the pause. After 3 s more it is at 3.65 s and the
		// survivor is still stuck; another 1.5 s passes 4 and it stands. Meanwhile a third zombie
		// spawns.
		Run(3f);
		Assert.Equal(SurvivorState.Stuck, survivor.state);
		Run(1.5f);
		Assert.Equal(SurvivorState.StandUp, survivor.state);
		Assert.NotEqual(held, zombie.position);
		Assert.False(Ticker.Instance.Paused);
		Assert.Equal(3, ZombiePoolManager.Instance.AliveZombies.Count);
		Assert.Equal("00:55", time.text);
		Assert.True(lightning.enabled);
	}

	[Fact]
	public void TimedDestroyRemovesItsObjectAfterFiveSecondsAndTutorialSurvivorsGetTheTutorialMaterial() {
		// A destroyed Unity object tests false, so these asserts check that the object still
		// exists at 4.9 s and is gone by 5.3 s.
		TimedDestroy arrow = new GameObject("arrow").AddComponent<TimedDestroy>();
		Run(4.9f);
		Assert.True(arrow);
		Run(0.4f);
		Assert.False(arrow);

		Material tutorial = new Material(), plain = new Material();
		// The tutorial material is chosen only when the prepared mission belongs to the tutorial
		// series; otherwise the material comes from the materials list.
		foreach (Mission mission in new[] { city1.TutorialSeries.missions[0], city1.HuntingSeries.missions[0] }) {
			GameManager.Instance.PrepareMission(mission);
			SurvivorMaterialRandomizer randomizer = new GameObject("survivor").AddComponent<SurvivorMaterialRandomizer>();
			randomizer.tutorialMaterial = tutorial;
			randomizer.materials = new[] { plain };
			Host.Step(0.1f);
			Assert.Same(mission == city1.TutorialSeries.missions[0] ? tutorial : plain, randomizer.SelectedMaterial);
		}
	}
}
