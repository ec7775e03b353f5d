/*
 * Drives zombie spawning, zombie attacks on the survivor, slow motion, weather and powerup use by
 * building scenes from bare GameObjects and stepping Host frame by frame. Each zombie type is
 * registered under its id as an asset-bundle prefab carrying a controller, a locomotion speed of 2
 * and a Head child with a Rigidbody and a BoxCollider; ZombiePoolManager spawns copies of it. The
 * constructor calls Dispose, so Host, PlayerPrefs and Messenger are cleared both before and after
 * each test. Messenger listeners record what each system broadcasts, and the assertions check
 * counts, positions, health and speeds after a given number of steps.
 */
using System;
using System.Collections.Generic;
using Cynora.ProjectZ;
using UnityEngine;
using Xunit;

public class ZombieTests : IDisposable {
	public ZombieTests() {
		Dispose();
	}

	public void Dispose() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
	}

	static GameObject Child(GameObject parent, string name, Vector3 position) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The position is set after parenting, so it is a world position: a marker inside a group
		// at the origin still sits at the given point.
		go.transform.position = position;
		return go;
	}

	static void RegisterZombie(ZombieType type) {
		GameObject zombie = new GameObject(type.Id) { tag = Tags.Zombie };
		zombie.AddComponent<ZombieLegacyController>();
		// The locomotion controller is not added here; it must come with ZombieLegacyController,
		// or GetComponent would return null.
		zombie.GetComponent<ZombieLegacyLocomotionController>().speed = 2f;
		Child(zombie, "Head", Vector3.zero).AddComponent<Rigidbody>();
		// The Head is child 0; its collider is what Reach passes to the attack zone.
		zombie.transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
		AssetBundle.Register(type.Id, zombie);
	}

	static void Kill(GameObject zombie) {
		// 1000 damage to the head is well above the 100 and 150 health seen in the spawn test, so
		// one call kills.
		zombie.GetComponent<ZombieLegacyController>().Hit(new ZombieHitInfo { damage = 1000f, damagedPart = ZombiePart.Head, damagedPartRigidbody = zombie.GetComponentInChildren<Rigidbody>() });
	}

	static SurvivorController Survivor() {
		GameObject survivor = new GameObject("Survivor");
		SurvivorController controller = survivor.AddComponent<SurvivorController>();
		survivor.AddComponent<SurvivorLocomotionController>();
		// The attack zone is the survivor's first child, which is the child Reach sends to.
		Child(survivor, "Attack Zone", Vector3.zero).AddComponent<AttackSurvivor>();
		return controller;
	}

	static GameObject SpawnZombie(Vector3 position) {
		RegisterZombie(ZombieType.PlumberZombie);
		// Registers the plumber prefab before spawning; a second plumber can then be spawned
		// directly from the pool manager, as in the pause test.
		return ZombiePoolManager.Instance.SpawnZombie(ZombieType.PlumberZombie, position, Quaternion.identity);
	}

	static void Reach(SurvivorController survivor, GameObject zombie) {
		// Stands in for physics by calling the attack zone's OnTriggerEnter with the zombie's head
		// collider.
		survivor.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", zombie.GetComponentInChildren<Collider>());
	}

	static void SetUnits(PowerupType type, uint units) {
		// Removing the current count first leaves exactly the given number of units, whatever the
		// inventory held before.
		PowerupsInventory.Instance.Remove(type, PowerupsInventory.Instance.Count(type));
		PowerupsInventory.Instance.Add(type, units);
	}

	static void Steps(int count, float dt) {
		for (int i = 0; i < count; i++) {
			Host.Step(dt);
		}
	}

	[Fact]
	public void SpawnsDueGroupsAtTheirMarkersUntilAllAreDeadThenStopsOnce() {
		// Mission 2 of city-1 hunting: 2 plumbers at 0 s on zombie-spawn-1, a fat male and a
		// plumber at 5 s on zombie-spawn-2; the series overrides fat males to 150 in missions 2-3.
		Mission mission = RegionManager.Instance.GetRegion("city-1").HuntingSeries.missions[1];
		mission.TimeCalculationRun = false;
		// Every type is registered because the mission spawns plumbers and a fat male.
		foreach (ZombieType type in ZombieType.GetAllZombieTypes()) {
			RegisterZombie(type);
		}
		GameObject missionParent = new GameObject("Mission Parent");
		GameObject markers = new GameObject("Scientist Markers");
		// The marker is nested inside a group, so spawn points are found below the marker parent
		// at any depth.
		Child(Child(markers, "Group", Vector3.zero), "zombie-spawn-1", new Vector3(10, 0, 0));
		Child(markers, "zombie-spawn-2", new Vector3(-10, 0, 0));
		List<GameObject> spawned = new List<GameObject>();
		int done = 0, stop = 0;
		Messenger.AddListener<GameObject>("ZombieSpawned", spawned.Add);
		Messenger.AddListener("ZombieSpawnsDone", () => done++);
		Messenger.AddListener("MissionStop", () => stop++);

		new GameObject("Spawner").AddComponent<ZombieSpawnManager>().StartMission(mission);
		// The 0 s group spawns on the first frame: two plumbers at zombie-spawn-1, parented under
		// Mission Parent.
		Host.Step(0.1f);
		Assert.Equal(2, spawned.Count);
		Assert.All(spawned, z => Assert.Equal(new Vector3(10, 0, 0), z.transform.position));
		Assert.All(spawned, z => Assert.Same(missionParent.transform, z.transform.parent));

		Messenger.Broadcast("GamePaused");
		// The 10 s spent paused do not count, so after resuming, 0.1 + 4 = 4.1 s is still short of
		// the 5 s group, and one more second, 5.1 s, brings it in.
		Steps(10, 1f);
		Messenger.Broadcast("GameResumed");
		Steps(4, 1f);
		Assert.Equal(2, spawned.Count);
		Host.Step(1f);
		Assert.Equal(4, spawned.Count);
		Assert.Equal(4, ZombiePoolManager.Instance.AliveZombies.Count);
		Assert.Equal(new Vector3(-10, 0, 0), spawned[2].transform.position);
		// Plumbers keep 100 health, while the third spawn, the fat male, gets the series override
		// of 150.
		Assert.Equal(new[] { 100f, 100f, 150f, 100f }, spawned.ConvertAll(z => z.GetComponent<ZombieLegacyController>().health));

		Host.Step(0.1f);
		Kill(spawned[0]);
		Steps(3, 0.1f);
		Assert.Equal(0, done);
		// Killing all of them, spawned[0] a second time, announces the end of spawning and stops
		// the mission exactly once each.
		spawned.ForEach(Kill);
		Steps(3, 0.1f);
		Assert.Equal(1, done);
		Assert.Equal(1, stop);
		Assert.Empty(ZombiePoolManager.Instance.AliveZombies);
	}

	[Fact]
	public void ZombieHeadsForTheSurvivorAndItsThirdBlowKillsIt() {
		SurvivorController survivor = Survivor();
		GameObject zombie = SpawnZombie(new Vector3(0, 0, 20));
		TargetDeathEventArgs killed = null;
		Messenger.AddListener<TargetDeathEventArgs>("TargetKilled", e => killed = e);

		Steps(2, 0.1f);
		// From z = 20 the zombie walks toward the survivor at the origin along z, keeping x at 0.
		Assert.True(zombie.transform.position.z < 20f);
		Assert.Equal(0f, zombie.transform.position.x);

		Reach(survivor, zombie);
		Vector3 stopped = zombie.transform.position;
		// After 1.8 s of attack the survivor is at 2 health, its animator is off while it is
		// attacked, and the zombie has not moved since reaching it.
		Steps(3, 0.6f);
		Assert.Equal(2, survivor.Health);
		Assert.False(survivor.GetComponent<Animator>().enabled);
		Assert.Equal(stopped, zombie.transform.position);
		Steps(4, 0.6f);
		// By 4.2 s the survivor is dead, and the death event names the zombie as the attacker.
		Assert.Equal(0, survivor.Health);
		Assert.Equal(TargetDeathReason.KilledByZombie, killed.Reason);
		Assert.Same(zombie, killed.Attacker);
	}

	[Fact]
	public void DeadOrPausedZombiesHurtNobodyAndTheAnimatorComesBackAfterTheAttack() {
		SurvivorController survivor = Survivor();
		GameObject zombie = SpawnZombie(new Vector3(0, 0, 5));
		GameObject paused = ZombiePoolManager.Instance.SpawnZombie(ZombieType.PlumberZombie, new Vector3(5, 0, 0), Quaternion.identity);
		Host.Step(0.1f);
		paused.GetComponent<ZombieLegacyController>().Pause();
		// The paused zombie's reach does no harm: health ends at 2, the same as with one attacker.
		Reach(survivor, paused);
		Reach(survivor, zombie);
		Steps(3, 0.6f);
		Assert.Equal(2, survivor.Health);
		Assert.False(survivor.GetComponent<Animator>().enabled);

		List<ZombiePart> dead = new List<ZombiePart>();
		List<bool> aliveOnHit = new List<bool>();
		Messenger.AddListener<GameObject, ZombieType, ZombiePart>("ZombieDead", (z, t, p) => dead.Add(p));
		Messenger.AddListener<Transform, float, ZombiePart>("OnZombieHit", (part, health, p) => aliveOnHit.Add(part.parent.GetComponent<ZombieLegacyController>().Alive));
		Kill(zombie);
		Kill(zombie);
		// The hit is announced while the zombie is still alive; the second Kill on a dead zombie
		// raises neither a hit nor a second death.
		Assert.Equal(new[] { true }, aliveOnHit);
		Assert.Equal(new[] { ZombiePart.Head }, dead);
		// A blow from a dead zombie leaves health at 2, and the animator comes back once the
		// attack has passed.
		survivor.Hit(zombie);
		Steps(4, 0.6f);
		Assert.Equal(2, survivor.Health);
		Assert.True(survivor.GetComponent<Animator>().enabled);

		survivor.HitByArrow(new GameObject("Arrow"));
		// One arrow kills the survivor outright.
		Assert.False(survivor.Alive);
	}

	[Fact]
	public void BulletTimeAndKillCamSlowHumansAndZombiesOnceAndUndoExactly() {
		SurvivorController survivor = Survivor();
		GameObject zombie = SpawnZombie(new Vector3(0, 0, 100));
		ZombieLegacyLocomotionController locomotion = zombie.GetComponent<ZombieLegacyLocomotionController>();
		Animator animator = survivor.GetComponent<Animator>();
		SetUnits(PowerupType.BulletTime, 1);
		Host.Step(0.1f);

		PowerupsManager.Instance.BulletTimeManager.ActivateBulletTime();
		// The extra enable broadcast must not compound: both speeds stay at 0.5, not 0.25.
		Messenger.Broadcast("BulletTimeEnabled", PowerupsManager.Instance.BulletTimeManager.BulletTimeConfig);
		Assert.Equal(0.5f, animator.speed);
		Assert.Equal(0.5f, locomotion.speedMultiplier);
		KillCamOptions options = new KillCamOptions { slowDownFactor = 0.25f };
		// The kill cam's factor replaces the bullet-time factor, 0.25 rather than 0.5 × 0.25 =
		// 0.125.
		Messenger.Broadcast("KillCamStart", options);
		Assert.Equal(0.25f, animator.speed);
		Assert.Equal(0.25f, locomotion.speedMultiplier);
		Messenger.Broadcast("KillCamEnd", options);
		// 15 s outlasts bullet time; with both effects over, the speeds return to exactly 1.
		Steps(3, 5f);
		Assert.False(PowerupsManager.Instance.BulletTimeManager.IsBulletTimeEnabled);
		Assert.Equal(1f, animator.speed);
		Assert.Equal(1f, locomotion.speedMultiplier);

		// The arrow-hit trial run moves the zombie along its heading and puts it back.
		Vector3 start = zombie.transform.position;
		locomotion.BeginArrowHitSim();
		locomotion.StepArrowHitSim(0.5f);
		// Speed 2 for 0.5 s gives 1 unit, which the zombie moves toward lower z.
		Assert.Equal(start.z - 1f, zombie.transform.position.z, 3);
		locomotion.EndArrowHitSim();
		Assert.Equal(start, zombie.transform.position);
	}

	[Fact]
	public void WeatherOfTheLastMissionRainsAndFlashesAndHoldsWhilePaused() {
		RegionData region = RegionManager.Instance.GetRegion("city-1");
		Mission mission = new Mission("{\"id\": \"w\", \"number\": 1, \"type\": \"survivor\", \"scene\": \"city-1-downtown\", \"missionSpecifics\": {\"markerParent\": \"M\", \"weather\": [\"rain\", \"lightning\"]}, \"spawnLocations\": []}", region, region.HuntingSeries);
		// The weather controller takes its weather from GameManager's last mission, here rain and
		// lightning.
		GameManager.Instance.lastMission = mission;
		GameObject cameras = new GameObject("Cameras");
		// An inactive camera sits first under Cameras; the rain still ends up under Scene Camera.
		Child(cameras, "Off Camera", Vector3.zero).SetActive(false);
		GameObject sceneCamera = Child(cameras, "Scene Camera", Vector3.zero);
		GameObject killCam = new GameObject("Kill Cam");
		GameObject effects = new GameObject("Effects");
		GameObject rainObject = Child(effects, "Rain", Vector3.zero);
		UVAnimation near = Child(rainObject, "Near", Vector3.zero).AddComponent<UVAnimation>();
		UVAnimation far = Child(rainObject, "Far", Vector3.zero).AddComponent<UVAnimation>();
		RainEffectController rain = rainObject.AddComponent<RainEffectController>();
		rain.nearUVAnimation = near;
		rain.farUVAnimation = far;
		rain.killCamCameraTransform = killCam.transform;
		GameObject lightningObject = new GameObject("Lightning");
		Light light = lightningObject.AddComponent<Light>();
		AudioSource audio = lightningObject.AddComponent<AudioSource>();
		LightningController lightning = lightningObject.AddComponent<LightningController>();
		// The extinguish sound is needed for the thunder check below.
		lightning.extinguishSounds = new[] { new AudioClip() };

		new GameObject("Weather").AddComponent<WeatherEffectsController>();
		// Creating the weather controller activates the rain, its layers and the lightning for
		// this mission.
		Assert.True(rainObject.activeSelf && near.gameObject.activeSelf && lightningObject.activeSelf);

		Messenger.Broadcast("ScreenEnabled", ScreenCode.BeginMissionScreen.FriendlyName);
		// The begin-mission screen hangs the rain on the scene camera, mission start returns it to
		// Effects, and the kill cam carries it and scales its scroll speed by 0.25 until the cam
		// ends.
		Assert.Same(sceneCamera.transform, rainObject.transform.parent);
		Messenger.Broadcast("MissionStarted", mission);
		Assert.Same(effects.transform, rainObject.transform.parent);
		KillCamOptions options = new KillCamOptions { slowDownFactor = 0.25f };
		Messenger.Broadcast("KillCamStart", options);
		Assert.Same(killCam.transform, rainObject.transform.parent);
		Assert.Equal(0.25f, far.scrollSpeed);
		Messenger.Broadcast("KillCamEnd", options);
		Assert.Same(effects.transform, rainObject.transform.parent);
		Assert.Equal(1f, near.scrollSpeed);

		// 3 s of flicker, 8 s dark with thunder, then flicker again.
		Steps(320, 0.01f);
		// 3.2 s is past the 3 s flicker: the light is off and the thunder clip is playing.
		Assert.False(light.enabled);
		Assert.True(audio.isPlaying);
		Assert.Same(lightning.extinguishSounds[0], audio.clip);
		// 3.2 + 7.7 = 10.9 s is still inside the 8 s dark spell; the next 3 s cross 11 s, so the
		// light turns on at least once.
		Steps(770, 0.01f);
		Assert.False(light.enabled);
		bool flickered = false;
		for (int i = 0; i < 300; i++) {
			Host.Step(0.01f);
			flickered |= light.enabled;
		}
		Assert.True(flickered);

		Messenger.Broadcast("GamePaused");
		float offset = near.Offset;
		Steps(10, 0.1f);
		// While paused the rain's offset stays put and the lightning component is disabled; one
		// frame after resuming both move again.
		Assert.Equal(offset, near.Offset);
		Assert.False(lightning.enabled);
		Messenger.Broadcast("GameResumed");
		Host.Step(0.1f);
		Assert.NotEqual(offset, near.Offset);
		Assert.True(lightning.enabled);
	}

	[Fact]
	public void ActivatingPowerupsUsesOneUnitAndBulletTimeReachesRain() {
		SetUnits(PowerupType.BulletTime, 2);
		SetUnits(PowerupType.FatalArrow, 1);
		SetUnits(PowerupType.Radar, 1);
		GameObject rainObject = new GameObject("Rain");
		RainEffectController rain = rainObject.AddComponent<RainEffectController>();
		rain.nearUVAnimation = Child(rainObject, "Near", Vector3.zero).AddComponent<UVAnimation>();
		rain.farUVAnimation = Child(rainObject, "Far", Vector3.zero).AddComponent<UVAnimation>();
		List<string> messages = new List<string>();
		Messenger.AddListener<BulletTimeConfig>("BulletTimeEnabled", c => messages.Add("on"));
		Messenger.AddListener<BulletTimeConfig>("BulletTimeDisabled", c => messages.Add("off"));
		Host.Step(0.1f);

		PowerupsManager.Instance.BulletTimeManager.ActivateBulletTime();
		Assert.Equal(1u, PowerupsInventory.Instance.Count(PowerupType.BulletTime));
		// The rain slows from the activation alone, through the "BulletTimeEnabled" broadcast.
		Assert.Equal(0.5f, rain.nearUVAnimation.scrollSpeed);
		// Neither a second activation while on nor one without units uses a unit.
		PowerupsManager.Instance.BulletTimeManager.ActivateBulletTime();
		Assert.Equal(1u, PowerupsInventory.Instance.Count(PowerupType.BulletTime));
		Steps(3, 5f);
		// Over 15 s bullet time switches on and off once each, and the rain returns to full speed.
		Assert.Equal(new[] { "on", "off" }, messages);
		Assert.Equal(1f, rain.farUVAnimation.scrollSpeed);

		PowerupsManager.Instance.FatalArrowManager.ActivateFatalArrow();
		PowerupsManager.Instance.FatalArrowManager.ActivateFatalArrow();
		PowerupsManager.Instance.RadarManager.ActivateRadar();
		// One unit each: the second fatal arrow has nothing left to use, so the count stays 0
		// instead of wrapping below zero.
		Assert.Equal(0u, PowerupsInventory.Instance.Count(PowerupType.FatalArrow));
		Assert.Equal(0u, PowerupsInventory.Instance.Count(PowerupType.Radar));
	}
}
