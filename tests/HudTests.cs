// HUD, screens and store, on the stand-in engine.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Cynora.Behaviours;
using Cynora.GUI.AlertView;
using Cynora.Persistence;
using Cynora.ProjectZ;
using Cynora.ProjectZ.BobTheBuilder;
using Cynora.ProjectZ.IAP;
using Cynora.Utilities;

/// <summary>
/// The constructor resets host time and objects, PlayerPrefs, Messenger listeners and the billing
/// plugin, so no test sees another test's state.
/// </summary>
public class HudTests {
	public HudTests() {
		UnityEngine.Host.Reset();
		UnityEngine.PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
		GoogleIAB.Reset();
	}

	/// <summary>
	/// Builds an active object with a single component. Tests step the host once so that its Start
	/// has run before anything is broadcast.
	/// </summary>
	static T Part<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	// A screen whose OnEnable reads its fields: built inactive, wired, then shown.
	static T Screen<T>(string name) where T : Component {
		GameObject go = new GameObject(name);
		// Making the object inactive before AddComponent keeps OnEnable from running until the
		// test has wired the fields and activates it.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The mission JSON has one spawn point whose single event at time 0 spawns the given number of
	/// plumber zombies, which sets the HUD's zombie total. The gears text is spliced inside the
	/// recommendedGears braces, so it must be comma-separated "key":value pairs, or "" for none.
	/// </summary>
	static Mission MakeMission(Series series, int zombies, string gears) {
		return new Mission("{\"id\":\"hud-test\",\"number\":1,\"type\":\"survivor\",\"scene\":\"city-1-downtown\",\"missionSpecifics\":{}," +
			"\"spawnLocations\":[{\"locationId\":\"z\",\"spawnEvents\":[{\"timeOffset\":0,\"zombies\":[{\"zombieId\":\"plumber-zombie\",\"count\":" + zombies + "}]}]}]," +
			"\"recommendedGears\":{" + gears + "}}", series.Region, series);
	}

	static Series Hunting {
		get { return RegionManager.Instance.GetFirstRegion().HuntingSeries; }
	}

	/// <summary>
	/// The zombie gets nav agent, animation and locomotion components, plus Head and Torso
	/// rigidbodies parented under it as targets for hits.
	/// </summary>
	static ZombieLegacyController Zombie(out Rigidbody head, out Rigidbody torso) {
		GameObject go = new GameObject("Zombie");
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<ZombieLegacyAnimationSystem>();
		go.AddComponent<ZombieLegacyLocomotionController>();
		ZombieLegacyController zombie = go.AddComponent<ZombieLegacyController>();
		head = Part<Rigidbody>("Head");
		head.transform.parent = go.transform;
		torso = Part<Rigidbody>("Torso");
		torso.transform.parent = go.transform;
		return zombie;
	}

	/// <summary>
	/// Delivers a hit straight to the controller; tests pass 1000 damage to kill and 10 to wound.
	/// </summary>
	static void Hit(ZombieLegacyController zombie, Rigidbody part, ZombiePart kind, float damage) {
		ZombieHitInfo info = new ZombieHitInfo();
		info.damage = damage;
		info.damagedPart = kind;
		info.damagedPartRigidbody = part;
		zombie.Hit(info);
	}

	// The scene's HUD root and 2D UI camera; the mission starts once the HUD has had its Start.
	static Camera StartHudMission() {
		// The tag marks it as the 2D UI camera, so followers the HUD creates take it as their
		// uiCamera.
		Camera camera = Part<Camera>("UI Camera");
		camera.gameObject.tag = Tags.UICamera2D;
		Part<HUDRoot>("HUD Root");
		// One step lets HUDRoot run its Start before the mission broadcast.
		Host.Step(0.1f);
		Messenger.Broadcast<Mission>("MissionStarted", MakeMission(Hunting, 3, ""));
		return camera;
	}

	/// <summary>
	/// Collects HUDRoot's active direct children, which are the labels and bars currently shown
	/// over the HUD.
	/// </summary>
	static List<GameObject> ShownOverHud() {
		List<GameObject> shown = new List<GameObject>();
		for (int i = 0; i < HUDRoot.go.transform.childCount; i++) {
			if (HUDRoot.go.transform.GetChild(i).gameObject.activeSelf) {
				shown.Add(HUDRoot.go.transform.GetChild(i).gameObject);
			}
		}
		return shown;
	}

	/// <summary>
	/// The label shows the archer's arrowsLeft when the mission starts and reads it again on each
	/// ArrowReleased.
	/// </summary>
	[Fact]
	public void ArrowCount_ShowsArcherArrowsAtStartAndAfterEachRelease() {
		ArcherController archer = Part<ArcherController>("Archer");
		archer.arrowsLeft = 12;
		UIHUDScreenArrowCountController hud = Part<UIHUDScreenArrowCountController>("Arrow Count");
		hud.lbArrowCount = Part<UILabel>("Label");
		Host.Step(0.1f);

		Messenger.Broadcast<Mission>("MissionStarted", MakeMission(Hunting, 3, ""));
		Assert.Equal("12", hud.lbArrowCount.text);
		archer.arrowsLeft = 11;
		Messenger.Broadcast("ArrowReleased");
		Assert.Equal("11", hud.lbArrowCount.text);
	}

	/// <summary>
	/// The total comes from the mission's spawn counts, and the 1000-damage torso hit kills,
	/// lowering it. Extra ZombieDead broadcasts beyond the total leave it at 0/2 instead of going
	/// below zero.
	/// </summary>
	[Fact]
	public void ZombieCount_CountsDownOnDeathsAndStopsAtZero() {
		UIHUDScreenZombieCountController hud = Part<UIHUDScreenZombieCountController>("Zombie Count");
		hud.lbZombieCountText = Part<UILabel>("Label");
		Rigidbody head, torso;
		ZombieLegacyController zombie = Zombie(out head, out torso);
		Host.Step(0.1f);

		Messenger.Broadcast<Mission>("MissionStarted", MakeMission(Hunting, 2, ""));
		Assert.Equal("2/2", hud.lbZombieCountText.text);
		Hit(zombie, torso, ZombiePart.Torso, 1000f);
		Assert.Equal("1/2", hud.lbZombieCountText.text);
		for (int i = 0; i < 3; i++) {
			Messenger.Broadcast<GameObject, ZombieType, ZombiePart>("ZombieDead", zombie.gameObject, ZombieType.PlumberZombie, ZombiePart.Head);
		}
		Assert.Equal("0/2", hud.lbZombieCountText.text);
	}

	/// <summary>
	/// A head hit shows one HEADSHOT label that follows the head through the UI camera; torso hits
	/// add none.
	/// </summary>
	[Fact]
	public void HeadshotText_OnLiveHeadHitsOnlyForThreeSecondsAndReused() {
		UIHUDScreenHeadshotTextController hud = Part<UIHUDScreenHeadshotTextController>("Headshots");
		hud.prefabHeadshotText = Part<HUDText>("Headshot Text").gameObject;
		Rigidbody head, torso;
		ZombieLegacyController zombie = Zombie(out head, out torso);
		Camera camera = StartHudMission();

		Hit(zombie, head, ZombiePart.Head, 10f);
		GameObject label = Assert.Single(ShownOverHud());
		Assert.Same(head.transform, label.GetComponent<UIFollowTarget>().target);
		Assert.Same(camera, label.GetComponent<UIFollowTarget>().uiCamera);
		Assert.Contains("HEADSHOT", label.GetComponent<HUDText>().Shown);
		Hit(zombie, torso, ZombiePart.Torso, 10f);
		Assert.Single(ShownOverHud());

		// After 3.1 s the label is hidden, and the next headshot reactivates the same object
		// instead of adding a second child.
		Host.Step(3.1f);
		Assert.Empty(ShownOverHud());
		Hit(zombie, head, ZombiePart.Head, 10f);
		Assert.Same(label, Assert.Single(ShownOverHud()));
		Assert.Contains("HEADSHOT", label.GetComponent<HUDText>().Shown);
		Assert.Equal(1, HUDRoot.go.transform.childCount);

		// Once the zombie has been killed, a head hit broadcast no longer shows a label.
		Host.Step(3.1f);
		Hit(zombie, torso, ZombiePart.Torso, 1000f);
		Messenger.Broadcast<Transform, float, ZombiePart>("OnZombieHit", head.transform, 0f, ZombiePart.Head);
		Assert.Empty(ShownOverHud());
	}

	/// <summary>
	/// A hit on any part but the head shows one bar that follows the hit part, while head hits add
	/// none.
	/// </summary>
	[Fact]
	public void HealthBar_OnLiveBodyHitsOnlyForThreeSecondsAndReused() {
		UIHUDScreenZombieHealthController hud = Part<UIHUDScreenZombieHealthController>("Health Bars");
		hud.prefabHealthbar = Part<HUDHealth>("Health Bar").gameObject;
		Rigidbody head, torso;
		ZombieLegacyController zombie = Zombie(out head, out torso);
		Camera camera = StartHudMission();

		Hit(zombie, torso, ZombiePart.Torso, 10f);
		GameObject bar = Assert.Single(ShownOverHud());
		Assert.Same(torso.transform, bar.GetComponent<UIFollowTarget>().target);
		Assert.Same(camera, bar.GetComponent<UIFollowTarget>().uiCamera);
		Hit(zombie, head, ZombiePart.Head, 10f);
		Assert.Single(ShownOverHud());

		Host.Step(3.1f);
		Assert.Empty(ShownOverHud());
		// This leg hit lands on the torso rigidbody and reuses the hidden bar.
		Hit(zombie, torso, ZombiePart.Leg, 10f);
		Assert.Same(bar, Assert.Single(ShownOverHud()));

		Host.Step(3.1f);
		Hit(zombie, head, ZombiePart.Head, 1000f);
		Messenger.Broadcast<Transform, float, ZombiePart>("OnZombieHit", torso.transform, 0f, ZombiePart.Torso);
		Assert.Empty(ShownOverHud());
	}

	/// <summary>
	/// Before the tutorial has started, zooming leaves the button shown. Afterwards zooming in
	/// hides it, zooming out shows it again, and KillCamEnd hides it.
	/// </summary>
	[Fact]
	public void PauseButton_FollowsZoomOnceTutorialStartedAndHidesAtKillCamEnd() {
		GameObject button = Part<UIHUDScreenPauseButtonController>("Pause").gameObject;
		Host.Step(0.1f);

		Messenger.Broadcast<bool>("ArcherZoomStateChanged", true);
		Assert.True(button.activeSelf);

		TutorialManager.Instance.CurrentTutorialState = TutorialManager.TutorialState.STARTED;
		Messenger.Broadcast<bool>("ArcherZoomStateChanged", true);
		Assert.False(button.activeSelf);
		Messenger.Broadcast<bool>("ArcherZoomStateChanged", false);
		Assert.True(button.activeSelf);
		Messenger.Broadcast<KillCamOptions>("KillCamEnd", new KillCamOptions());
		Assert.False(button.activeSelf);
	}

	/// <summary>
	/// Empties the shared inventory for the type so counts start at zero. The BoxCollider sits on
	/// the button's own object, where the test later checks that a press disables it.
	/// </summary>
	static UIHUDScreenPowerupController PowerupButton(PowerupType type) {
		PowerupsInventory.Instance.Remove(type, PowerupsInventory.Instance.Count(type));
		UIHUDScreenPowerupController button = Part<BoxCollider>(type + " Button").gameObject.AddComponent<UIHUDScreenPowerupController>();
		button.powerupType = type;
		button.lbPowerupUnits = Part<UILabel>("Units");
		button.sprtBtnPlus = Part<UISprite>("Plus");
		return button;
	}

	/// <summary>
	/// The mission start draws each button from its inventory count; pressing spends a unit when
	/// there is one, and otherwise opens the store.
	/// </summary>
	[Fact]
	public void PowerupButtons_ActivateWithUnitsElseOpenStoreOnOwnPack_AndPaidPackRefreshes() {
		GameObject store = Screen<UIPowerupsScreenBaseController>("Powerups Screen").gameObject;
		UnityPersistentSingleton<UIRootController>.Instance.panPowerupsScreen = store;
		UIHUDScreenPowerupController bulletTime = PowerupButton(PowerupType.BulletTime);
		UIHUDScreenPowerupController fatalArrow = PowerupButton(PowerupType.FatalArrow);
		PowerupsInventory.Instance.Add(PowerupType.BulletTime, 2);
		bool paused = false;
		Messenger.AddListener("GamePaused", () => paused = true);
		Host.Step(0.1f);

		Messenger.Broadcast<Mission>("MissionStarted", MakeMission(Hunting, 3, ""));
		// With two units the count shows and the plus sign is hidden; with none the count is
		// hidden and the plus sign shows.
		Assert.Equal("2", bulletTime.lbPowerupUnits.text);
		Assert.False(bulletTime.sprtBtnPlus.gameObject.activeSelf);
		Assert.False(fatalArrow.lbPowerupUnits.gameObject.activeSelf);
		Assert.True(fatalArrow.sprtBtnPlus.gameObject.activeSelf);

		// A press with units enables bullet time, spends one unit (2 to 1), disables the collider
		// and shows "ON", all without pausing.
		bulletTime.gameObject.SendMessage("OnBtnPowerupPress");
		Assert.True(UnityPersistentSingleton<PowerupsManager>.Instance.BulletTimeManager.IsBulletTimeEnabled);
		Assert.Equal(1u, PowerupsInventory.Instance.Count(PowerupType.BulletTime));
		Assert.False(bulletTime.GetComponent<BoxCollider>().enabled);
		Assert.Equal("ON", bulletTime.lbPowerupUnits.text);
		Assert.False(paused);

		// A press with no units pauses the game and opens the store on a pack that holds only
		// fatal arrows.
		fatalArrow.gameObject.SendMessage("OnBtnPowerupPress");
		Assert.True(paused);
		Assert.True(store.activeSelf);
		PowerupsPack pack = store.GetComponent<UIPowerupsScreenBaseController>().SelectedPack;
		Assert.True(pack.FatalArrowUnits > 0 && pack.BulletTimeUnits == 0 && pack.RadarUnits == 0);

		// The paid purchase lands only after the host steps. The label then shows the pack's
		// units, which is the whole count since the inventory was emptied.
		GoogleIAB.SetNextPurchasePaid();
		UnityPersistentSingleton<IAPManager>.Instance.Store.PurchaseItem(pack);
		Host.Step(0.1f);
		Host.Step(0.1f);
		Assert.Equal(pack.FatalArrowUnits.ToString(), fatalArrow.lbPowerupUnits.text);
		Assert.True(fatalArrow.lbPowerupUnits.gameObject.activeSelf);
		Assert.False(fatalArrow.sprtBtnPlus.gameObject.activeSelf);

		// Once the HUD's button is gone, a later purchase no longer reaches it.
		Object.Destroy(fatalArrow.gameObject);
		Host.Step(0.1f);
		GoogleIAB.SetNextPurchasePaid();
		UnityPersistentSingleton<IAPManager>.Instance.Store.PurchaseItem(pack);
		Host.Step(0.1f);
		Host.Step(0.1f);
		// The Units label is a separate object, so it survives the button; it still shows one
		// pack's worth, not the doubled count.
		Assert.Equal(pack.FatalArrowUnits.ToString(), fatalArrow.lbPowerupUnits.text);
	}

	/// <summary>
	/// Builds the refill screen inactive, with its header, price, instruction and button widgets
	/// wired.
	/// </summary>
	static UIRefillEnergyScreenController RefillScreen() {
		UIRefillEnergyScreenController screen = Screen<UIRefillEnergyScreenController>("Refill Energy");
		screen.lbHeader = Part<UILabel>("Header");
		screen.lbGoldRequired = Part<UILabel>("Gold Required");
		screen.lbInstruction = Part<UILabel>("Instruction");
		screen.wdtRefillButton = Part<UIWidget>("Refill Button");
		return screen;
	}

	/// <summary>
	/// Writes the stored unit count that EnergyManager loads.
	/// </summary>
	static void SetEnergyUnits(int units) {
		PersistentStoreFactory.GetPersistentStore().SetInt("EnergyManager.Units", units);
	}

	/// <summary>
	/// With no units stored, the screen treats energy as full: the button is hidden, the full
	/// message shows and the price reads "10". Dismissing announces the screen as enabled and then
	/// disabled, under the name "Energy Refill Screen".
	/// </summary>
	[Fact]
	public void RefillEnergy_FullHidesButton_HeadersAndScreenAnnounced() {
		List<string> announced = new List<string>();
		Messenger.AddListener<string>("ScreenEnabled", name => announced.Add("+" + name));
		Messenger.AddListener<string>("ScreenDisabled", name => announced.Add("-" + name));
		UIRefillEnergyScreenController screen = RefillScreen();

		screen.gameObject.SetActive(true);
		Assert.False(screen.wdtRefillButton.gameObject.activeSelf);
		Assert.Equal("Your stamina is full!", screen.lbInstruction.text);
		Assert.Equal("10", screen.lbGoldRequired.text);
		screen.SetHeaderText(RefillEnergyHeaderType.GetMoreStamina);
		Assert.Equal("GET MORE STAMINA!", screen.lbHeader.text);
		screen.SetHeaderText(RefillEnergyHeaderType.NotEnoughStamina);
		Assert.Equal("NOT ENOUGH STAMINA!", screen.lbHeader.text);
		screen.gameObject.SendMessage("OnBtnDismissPress");
		Assert.Equal(new[] { "+Energy Refill Screen", "-Energy Refill Screen" }, announced);
	}

	[Fact]
	public void RefillEnergy_CountdownBelowFull_RefillWithGoldOrIAPPopUpWithout() {
		SetEnergyUnits(7);
		GameObject popUp = Screen<UIIAPPopUpScreenController>("IAP Pop-up").gameObject;
		UnityPersistentSingleton<UIRootController>.Instance.panIAPPopUpScreen = popUp;
		List<string> messages = new List<string>();
		Messenger.AddListener<string, uint>("GoldSpent", (item, gold) => messages.Add(item + " " + gold));
		Messenger.AddListener("EnergyRefilled", () => messages.Add("refilled"));
		UIRefillEnergyScreenController screen = RefillScreen();

		screen.gameObject.SetActive(true);
		Assert.True(screen.wdtRefillButton.gameObject.activeSelf);
		// Below full, the instruction is a m:ss countdown of under five minutes.
		Assert.Matches(new Regex("^Next stamina in [0-4]:[0-5][0-9]$"), screen.lbInstruction.text);

		// 9 gold is one short of the 10-gold refill. The IAP pop-up opens asking for 10 gold,
		// energy stays at 7 and nothing is broadcast.
		Wallet.Instance.AddGold(9);
		screen.gameObject.SendMessage("OnBtnRefillPress");
		Assert.True(popUp.activeSelf);
		Assert.Equal(10, popUp.GetComponent<UIIAPPopUpScreenController>().AmountRequired);
		Assert.Equal(PurchaseCurrency.Gold, popUp.GetComponent<UIIAPPopUpScreenController>().Currency);
		Assert.Equal(7, UnityPersistentSingleton<EnergyManager>.Instance.CurrentEnergyUnits);
		Assert.Empty(messages);

		// 15 gold pays 10 and leaves 5. Energy tops up to 10, GoldSpent for "Energy" is broadcast
		// before EnergyRefilled, and the screen closes.
		Wallet.Instance.AddGold(6);
		screen.gameObject.SendMessage("OnBtnRefillPress");
		Assert.Equal(10, UnityPersistentSingleton<EnergyManager>.Instance.CurrentEnergyUnits);
		Assert.Equal(5u, Wallet.Instance.Gold);
		Assert.Equal(new[] { "Energy 10", "refilled" }, messages);
		Assert.False(screen.gameObject.activeSelf);
	}

	/// <summary>
	/// Covers the rewarded video, free gold, the free ad and the alert's buttons on one screen.
	/// </summary>
	[Fact]
	public void RefillEnergy_VideoGivesOneUnit_FreeGold_AlertButton_FreeAd() {
		SetEnergyUnits(3);
		UIRootController root = UnityPersistentSingleton<UIRootController>.Instance;
		root.panPromocodeScreen = Screen<UIWidget>("Promo-code Screen").gameObject;
		root.panIAPScreen = Screen<UIIAPScreenController>("IAP Screen").gameObject;
		UnityPersistentSingleton<AlertView>.Instance.prefabOneBtnAlertView = Part<AlertViewController>("Alert").gameObject;
		AudioSource music = Part<AudioSource>("Music");
		List<AdLocation> ads = new List<AdLocation>();
		Messenger.AddListener<AdLocation>("VideoWatched", location => ads.Add(location));
		Messenger.AddListener<AdLocation>("AdRewardVideoRequested", location => ads.Add(location));
		UIRefillEnergyScreenController screen = RefillScreen();
		screen.gameObject.SetActive(true);

		// The ad mutes the game while its video plays; the screen restores the sound after it.
		music.mute = true;
		// An unfinished video grants nothing but still unmutes. A finished one adds one unit (3 to
		// 4), shows a one-button alert and closes the screen.
		screen.gameObject.SendMessage("OnVideoFinished", false);
		Assert.Equal(3, UnityPersistentSingleton<EnergyManager>.Instance.CurrentEnergyUnits);
		Assert.False(music.mute);
		screen.gameObject.SendMessage("OnVideoFinished", true);
		Assert.Equal(4, UnityPersistentSingleton<EnergyManager>.Instance.CurrentEnergyUnits);
		AlertViewController alert = UnityPersistentSingleton<AlertView>.Instance.GetComponentInChildren<AlertViewController>();
		Assert.Equal("Stamina Refilled by 1", alert.title);
		Assert.Equal(new[] { "Ok" }, alert.buttonTitles);
		Assert.False(screen.gameObject.activeSelf);

		screen.gameObject.SetActive(true);
		// Free gold opens the promo-code screen.
		screen.gameObject.SendMessage("OnBtnFreeGoldPress");
		Assert.True(root.panPromocodeScreen.activeSelf);
		screen.gameObject.SendMessage("OnFreeAdButtonClick");
		// Across the two listeners, the recorded locations are one Energy and then one Store.
		Assert.Equal(new[] { AdLocation.Energy, AdLocation.Store }, ads);
		// Alert button 1 leaves the IAP screen closed; button 0 opens it on the gold menu and
		// closes this screen.
		screen.gameObject.SendMessage("OnAltertViewClick", 1);
		Assert.False(root.panIAPScreen.activeSelf);
		screen.gameObject.SendMessage("OnAltertViewClick", 0);
		Assert.True(root.panIAPScreen.activeSelf);
		Assert.Equal(UIIAPScreenController.Menu.GoldMenu, root.panIAPScreen.GetComponent<UIIAPScreenController>().menu);
		Assert.False(screen.gameObject.activeSelf);
	}

	[Fact]
	public void EnergyManager_AddsAUnitPerIntervalUpToTen_RefillCapsAtTen() {
		SetEnergyUnits(7);
		// A due time six minutes in the past yields two units, taking 7 to 9, and puts the next
		// unit three to four minutes out. A refill of 5 from 9 is capped at 10.
		PersistentStoreFactory.GetPersistentStore().SetDate("EnergyManager.NextUnitTime", System.DateTime.Now.AddMinutes(-6));
		EnergyManager energy = UnityPersistentSingleton<EnergyManager>.Instance;

		Assert.Equal(9, energy.CurrentEnergyUnits);
		Assert.InRange(energy.NextEnergyUnitTime, System.DateTime.Now.AddMinutes(3), System.DateTime.Now.AddMinutes(4));
		energy.RefillEnergy(5);
		Assert.Equal(10, energy.CurrentEnergyUnits);
	}

	/// <summary>
	/// Gives each of the three gear rows its widgets and sets the mission while the screen is
	/// inactive, then shows it so OnEnable fills the rows.
	/// </summary>
	static UIRecommendationNotMetScreenController RecommendationScreen(Mission mission) {
		UIRecommendationNotMetScreenController screen = Screen<UIRecommendationNotMetScreenController>("Recommendation");
		screen.wdtRecommendedGears = new UIWidget[3];
		screen.sprtRecommendedGearIcon = new UISprite[3];
		screen.lbRecommendedValues = new UILabel[3];
		screen.lbCurrentValues = new UILabel[3];
		screen.lbGearName = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			screen.wdtRecommendedGears[i] = Part<UIWidget>("Row " + i);
			screen.sprtRecommendedGearIcon[i] = Part<UISprite>("Icon " + i);
			screen.lbRecommendedValues[i] = Part<UILabel>("Recommended " + i);
			screen.lbCurrentValues[i] = Part<UILabel>("Current " + i);
			screen.lbGearName[i] = Part<UILabel>("Name " + i);
		}
		screen.lbBringItOn = Part<UILabel>("Bring It On");
		// Set in lower case so the test can see the screen turn it to upper case.
		screen.lbBringItOn.text = "Bring it on";
		screen.lbRecommendedValueTitle = Part<UILabel>("Title");
		screen.wdtAcceptChallengeButton = Part<UIWidget>("Accept");
		screen.SetMission(mission);
		screen.gameObject.SetActive(true);
		return screen;
	}

	/// <summary>
	/// Converts the attribute value to an int by parsing its text.
	/// </summary>
	static int BowValue(BowAttributeCode attribute) {
		return int.Parse(Loadout.Instance.CurrentBow.GetAttributeValue(attribute).ToString());
	}

	// With the default bow: power and capacity above its values, stability equal to it.
	static Mission UnmetMission(Series series) {
		Loadout.Instance.CurrentBow = BowShop.Instance.DefaultBow;
		// Power 5 above and capacity 2 above the bow's values go unmet. Stability equal to the
		// bow's counts as met, so only two rows fill.
		return MakeMission(series, 3, "\"power\":" + (BowValue(BowAttributeCode.Power) + 5) + ",\"capacity\":" + (BowValue(BowAttributeCode.QuiverCapacity) + 2) +
			",\"stability\":" + Loadout.Instance.CurrentBow.GetAttributeValue(BowAttributeCode.Stability));
	}

	/// <summary>
	/// Hunting missions title the values RECOMMENDED and keep the accept button. The rows follow
	/// the unmet order, power then capacity, and the unused third row is hidden.
	/// </summary>
	[Fact]
	public void Recommendation_HuntingShowsUnmetRows_AcceptPreparesAndBroadcasts_UpgradeOpensOnFirstUnmet() {
		Mission mission = UnmetMission(Hunting);
		UIRecommendationNotMetScreenController screen = RecommendationScreen(mission);

		Assert.Equal("RECOMMENDED", screen.lbRecommendedValueTitle.text);
		Assert.Equal("BRING IT ON", screen.lbBringItOn.text);
		Assert.True(screen.wdtAcceptChallengeButton.gameObject.activeSelf);
		Assert.Equal(new[] { "POWER", "QUIVER CAPACITY" }, new[] { screen.lbGearName[0].text, screen.lbGearName[1].text });
		Assert.Equal("img_icon_capacity", screen.sprtRecommendedGearIcon[1].spriteName);
		Assert.Equal((BowValue(BowAttributeCode.Power) + 5).ToString(), screen.lbRecommendedValues[0].text);
		Assert.Equal(BowValue(BowAttributeCode.Power).ToString(), screen.lbCurrentValues[0].text);
		Assert.False(screen.wdtRecommendedGears[2].gameObject.activeSelf);

		Dictionary<string, string> unmet = null;
		Messenger.AddListener<Mission, Dictionary<string, string>>("ChallengeAccepted", (m, gears) => unmet = gears);
		// Accepting stores the mission as GameManager's lastMission, broadcasts ChallengeAccepted
		// with only the unmet gear keys, and closes the screen.
		screen.gameObject.SendMessage("OnButtonAcceptChallengePress");
		Assert.Same(mission, UnityPersistentSingleton<GameManager>.Instance.lastMission);
		Assert.Equal(new[] { "power", "capacity" }, unmet.Keys);
		Assert.False(screen.gameObject.activeSelf);

		GameObject upgrade = Screen<UIUpgradeScreenController>("Upgrade Screen").gameObject;
		UnityPersistentSingleton<UIRootController>.Instance.panUpgradeScreen = upgrade;
		screen.gameObject.SetActive(true);
		// Upgrade opens the upgrade screen on the first unmet attribute, Power, and hands it the
		// mission.
		screen.gameObject.SendMessage("OnButtonUpgradePress");
		Assert.True(upgrade.activeSelf);
		Assert.Same(BowAttributeCode.Power, upgrade.GetComponent<UIUpgradeScreenController>().selectedAttributeCode);
		Assert.Same(mission, upgrade.GetComponent<UIUpgradeScreenController>().recommendedGearQuest);
		Assert.False(screen.gameObject.activeSelf);
	}

	/// <summary>
	/// Trophy-series missions title the values REQUIRED and hide the accept button.
	/// </summary>
	[Fact]
	public void Recommendation_TrophyRequiresWithoutAcceptButton_Dismiss() {
		UIRecommendationNotMetScreenController screen = RecommendationScreen(UnmetMission(RegionManager.Instance.GetFirstRegion().TrophySeries));

		Assert.Equal("REQUIRED", screen.lbRecommendedValueTitle.text);
		Assert.False(screen.wdtAcceptChallengeButton.gameObject.activeSelf);
		screen.gameObject.SendMessage("OnBtnDismissPress");
		Assert.False(screen.gameObject.activeSelf);
	}

	/// <summary>
	/// Creating the controller stops playing audio at once. The scene builder runs only after later
	/// steps, then UIScene is the loaded level and its bundle has a reference count of 1.
	/// </summary>
	[Fact]
	public void LoadingScene_StopsAudio_LoadsUISceneFromBundle_ThenReleasesIt() {
		AudioSource music = Part<AudioSource>("Music");
		music.clip = new AudioClip();
		music.Play();
		bool built = false;
		Host.RegisterScene("UIScene", () => built = true);

		Part<UILoadingSceneController>("Loading");
		Assert.False(music.isPlaying);
		Host.Step(0.1f);
		Assert.False(built);
		Host.Step(0.2f);
		Host.Step(0.1f);
		Assert.True(built);
		Assert.Equal("UIScene", Application.loadedLevelName);
		Assert.Equal(1, UnityPersistentSingleton<Wendy>.Instance.GetAssetBundleRef(AssetBundleId.UIScenes).ReferenceCount);
	}

	[Fact]
	public void Store_ReadyWithStorePrices_OnlyAPaidPackAddsUnits() {
		GoogleSkuInfo sku = new GoogleSkuInfo();
		sku.productId = "powerups.combo";
		sku.title = "Combo Deal (Zombie Game)";
		// Micros are millionths, so 1990000 becomes 1.99.
		sku.priceAmountMicros = 1990000;
		GoogleIAB.AddSkuDetails(sku);
		IAPManager iap = UnityPersistentSingleton<IAPManager>.Instance;
		PowerupsPack combo = iap.Assets.PowerupsPacks.Find(p => p.ProductIdentifier == "powerups.combo");

		// One step brings the store to ready, with the SKU price applied to the matching pack.
		Host.Step(0.1f);
		Assert.True(iap.Store.Ready);
		Assert.Equal(1.99m, combo.Price);

		PowerupType[] types = { PowerupType.BulletTime, PowerupType.FatalArrow, PowerupType.Radar };
		uint[] before = System.Array.ConvertAll(types, t => PowerupsInventory.Instance.Count(t));
		// The first purchase goes through unpaid; only the second follows the paid flag.
		iap.Store.PurchaseItem(combo);
		GoogleIAB.SetNextPurchasePaid();
		iap.Store.PurchaseItem(combo);
		Host.Step(0.1f);
		Host.Step(0.1f);
		// The unpaid purchase added nothing: only the paid one's two units of each.
		Assert.Equal(System.Array.ConvertAll(before, n => n + 2), System.Array.ConvertAll(types, t => PowerupsInventory.Instance.Count(t)));
	}
}
