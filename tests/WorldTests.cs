/*
 * The world: regions, series progress, region unlocking, recommended gear, timed
 * events, arena records, arena tiers and rewards, all on the shipped data. RegionManager caches
 * what it read from the store and listens to "MissionEnded" from its construction, so each test
 * starts from a fresh instance (its static field is cleared by reflection) after the store and
 * the listeners have been cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cynora.Persistence;
using Cynora.ProjectZ;
using Cynora.ProjectZ.TimedEvents;
using Cynora.ProjectZ.TimedEvents.OnlineArena;
using Cynora.Types;
using UnityEngine;
using Xunit;

/// <summary>
/// Implements IDisposable so that xUnit calls Dispose after each test, which drops the cached
/// RegionManager again and leaves no instance built on this test's store for the next one.
/// </summary>
public class WorldTests : IDisposable {
	/// <summary>
	/// The store and the messenger are cleared before the instance is dropped, so the next
	/// RegionManager.Instance access reads an empty store and subscribes on a clean messenger.
	/// </summary>
	public WorldTests() {
		UnityEngine.Host.Reset();
		UnityEngine.PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
		FreshRegionManager();
	}

	public void Dispose() {
		FreshRegionManager();
	}

	static void FreshRegionManager() {
		// Only the static field is nulled; the next read of RegionManager.Instance must build a
		// new manager, which is what the tests rely on to check reloading from the store.
		typeof(RegionManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void Regions_LoadWithScenesSeriesAndMissions_FirstOpenRestLockedInStore() {
		RegionManager regions = RegionManager.Instance;
		// Regions come back in the order asserted here, city-1 then city-2, and GetFirstRegion
		// returns city-1.
		Assert.Equal(new[] { "city-1", "city-2" }, regions.GetAllRegions().Select(r => r.Id));
		RegionData city1 = regions.GetFirstRegion();
		RegionData city2 = regions.GetRegion("city-2");
		// An unknown id gives null, not an exception.
		Assert.Null(regions.GetRegion("city-9"));
		Assert.False(city1.IsLocked);
		Assert.True(city2.IsLocked);
		Assert.Same(city1, regions.GetLastUnlockedRegion());
		IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
		// Loading writes each region's lock flag to the store under the region id plus
		// "_isRegionLocked", so city-2's flag is already true before anything is unlocked.
		Assert.True(store.GetBool("city-2_isRegionLocked", false));

		Mission first = city1.HuntingSeries.GetNextMission();
		Assert.Equal("city-1-hunting-1", first.Id);
		// Mission types are compared with Assert.Same, so a mission holds the shared MissionType
		// instance and the very scene object that its region returns.
		Assert.Same(MissionType.Survivor, first.Type);
		Assert.Same(city1.GetScene("city-1-downtown"), first.Scene);
		Assert.Equal("Survivor Markers", first.MissionSpecifics["markerParent"]);
		Assert.Equal(3u, first.ZombieCount);
		Assert.Equal(SeriesType.TutorialSeries, city1.TutorialSeries.Type);
		Assert.Null(city2.TutorialSeries);
		Assert.Equal(SeriesType.ContractKillingSeries, city2.ContractKillingSeries.Type);
		Assert.Equal(2, city2.ContractKillingSeries.MissionCount);

		Assert.Equal("The survivor made it out alive.", city1.GetFinishMessage(MissionType.Survivor).SuccessText);
		// A region with no finish message for a type, and a region with none at all, both fall
		// back to the single shared DefaultFinishMessage.
		Assert.Same(MissionFinishMessage.DefaultFinishMessage, city1.GetFinishMessage(MissionType.Bait));
		Assert.Same(MissionFinishMessage.DefaultFinishMessage, city2.GetFinishMessage(MissionType.Survivor));

		regions.UnlockRegion("city-2");
		Assert.Same(city2, regions.GetLastUnlockedRegion());
		// After the cache is dropped, the new manager must read city-2's unlocked state back from
		// the store.
		FreshRegionManager();
		Assert.False(RegionManager.Instance.GetRegion("city-2").IsLocked);
	}

	[Fact]
	public void SeriesProgress_FollowsTheBookmark_LostChangesNothing_LastCompletesAndIsKept() {
		RegionData city1 = RegionManager.Instance.GetFirstRegion();
		NormalSeries hunting = city1.HuntingSeries;
		Mission first = hunting.GetNextMission();
		// A lost mission leaves the bookmark where it was, so the same mission object is offered
		// again and progression stays 0.
		hunting.OnMissionEnd(false, first);
		Assert.Same(first, hunting.GetNextMission());
		Assert.Equal(0u, city1.GetRegionProgression());

		hunting.OnMissionEnd(true, first);
		Assert.Equal("city-1-hunting-2", hunting.GetNextMission().Id);
		Assert.Equal(1u, city1.GetRegionProgression());

		Mission last = hunting.missions[2];
		// Winning the third mission directly, with the second never played, gives progression 3
		// rather than 2, so progression follows the bookmark's position and does not count wins.
		hunting.OnMissionEnd(true, last);
		Assert.True(hunting.IsCompleted);
		// A completed series keeps returning its last mission instead of null.
		Assert.Same(last, hunting.GetNextMission());
		Assert.Equal(3u, city1.GetRegionProgression());
		Assert.False(city1.TrophySeries.IsCompleted);

		FreshRegionManager();
		// Completion is stored, so a manager rebuilt from the store still sees the hunting series
		// as completed.
		Assert.True(RegionManager.Instance.GetFirstRegion().HuntingSeries.IsCompleted);
	}

	[Fact]
	public void Series_OverriddenZombieInfosLeaveDisabledOnesOut() {
		NormalSeries hunting = RegionManager.Instance.GetFirstRegion().HuntingSeries;
		// city-1 hunting's data yields exactly one override, a fat male with 150 health whose
		// range covers mission 3; any disabled entries are not listed.
		OverriddenZombieInfo info = Assert.Single(hunting.OverriddenZombieInfos);
		Assert.Same(ZombieType.FatMaleZombie, info.ZombieType);
		Assert.Equal(150f, info.Health);
		Assert.True(info.MissionRange.IsInRange(3));
		Assert.Empty(RegionManager.Instance.GetRegion("city-2").HuntingSeries.OverriddenZombieInfos);
	}

	[Fact]
	public void SeriesFactory_BuildsTheSeriesOfEachCode() {
		RegionData city1 = RegionManager.Instance.GetFirstRegion();
		// Reads the folder's series JSON from Resources with MiniJSON and passes the same folder
		// path to the factory alongside the decoded table.
		Series Build(SeriesCode code, string folder) {
			string path = "Data/Regions/city-1/" + folder;
			Hashtable data = MiniJSON.jsonDecode(Resources.Load<TextAsset>(path + "/series").text) as Hashtable;
			return SeriesFactory.CreateSeries(code, data, city1, path);
		}
		// Hunting and trophy codes both give NormalSeries; only the contract code gives the
		// ContractKillingSeries type.
		Assert.IsType<NormalSeries>(Build(SeriesCode.HuntingSeries, "hunting"));
		Assert.IsType<NormalSeries>(Build(SeriesCode.TrophySeries, "trophy"));
		Assert.IsType<ContractKillingSeries>(Build(SeriesCode.ContractKillingSeries, "contract"));
	}

	[Fact]
	public void RegionUnlock_WonLastTrophyMissionAnnouncedOpensTheNextRegion() {
		RegionManager regions = RegionManager.Instance;
		NormalSeries trophy = regions.GetFirstRegion().TrophySeries;
		RegionData city2 = regions.GetRegion("city-2");
		List<int> completed = new List<int>();
		Messenger.AddListener<int>("RegionCompleted", completed.Add);

		Mission last = trophy.missions[1];
		// The series must first record the win so that it is completed; the broadcast then lets
		// RegionManager, which has listened for "MissionEnded" since it was built, check the
		// trophy series and unlock the next region.
		trophy.OnMissionEnd(true, last);
		Messenger.Broadcast("MissionEnded", new MissionEndEventArgs(last, true));

		Assert.False(city2.IsLocked);
		// city-1's completion is announced once, with the value 0.
		Assert.Equal(new[] { 0 }, completed);
		Assert.Same(city2, regions.GetLastUnlockedRegion());
		// No region follows city-2, so UnlockNextRegion returns false and announces nothing more.
		Assert.False(regions.UnlockNextRegion());
		Assert.Single(completed);
	}

	[Fact]
	public void RegionUnlock_NeedsAWonTrophyMissionOfACompletedTrophySeries() {
		RegionManager regions = RegionManager.Instance;
		RegionData city1 = regions.GetFirstRegion();
		NormalSeries trophy = city1.TrophySeries;
		NormalSeries hunting = city1.HuntingSeries;

		// Three near misses: a won trophy mission while the trophy series is still incomplete, a
		// won mission that completes the hunting series and not the trophy one, and a lost last
		// trophy mission.
		trophy.OnMissionEnd(true, trophy.missions[0]);
		Messenger.Broadcast("MissionEnded", new MissionEndEventArgs(trophy.missions[0], true));
		hunting.OnMissionEnd(true, hunting.missions[2]);
		Messenger.Broadcast("MissionEnded", new MissionEndEventArgs(hunting.missions[2], true));
		trophy.OnMissionEnd(false, trophy.missions[1]);
		Messenger.Broadcast("MissionEnded", new MissionEndEventArgs(trophy.missions[1], false));

		Assert.True(regions.GetRegion("city-2").IsLocked);
	}

	[Fact]
	public void RecommendedGear_ComparesWithTheBowsAttributeValues() {
		// city-1-hunting-2 recommends power 12, stability 22.5, bow sight 1, capacity 10; the
		// kickoff bow has 10, 20, 1 and 10. Stability compares only as a float: an int value would
		// be refused by the bow's FloatBackedValue.
		Dictionary<BowAttributeCode, BaseValue> gears = RegionManager.Instance.GetFirstRegion().HuntingSeries.missions[1].GetRecommendedGears();
		Bow bow = new Bow(Resources.Load<TextAsset>("Data/Bows/kickoff-bow").text);
		BowAttributeCode[] attributes = { BowAttributeCode.Power, BowAttributeCode.Stability, BowAttributeCode.BowSight, BowAttributeCode.QuiverCapacity };
		// Math.Sign turns each CompareTo result into -1, 0 or 1, so the expected array reads
		// recommended above, above, equal, equal.
		Assert.Equal(new[] { 1, 1, 0, 0 }, attributes.Select(a => Math.Sign(gears[a].CompareTo(bow.GetAttributeValue(a)))));
	}

	[Fact]
	public void TimedEvents_GiveForEachKindTheEventRunningNowAndTheNext() {
		IDictionary<TimedEventType, EventSet> events = new EventOrganiser().GetAllEvents();
		// Each event kind maps to an EventSet that holds the event running now and the one after
		// it.
		Assert.Equal("arena-season-1", events[TimedEventType.OnlineArena].CurrentEvent.EventId);
		Assert.Equal("arena-season-2", events[TimedEventType.OnlineArena].NextEvent.EventId);
		Assert.Equal("massacre-season-1", events[TimedEventType.Massacre].CurrentEvent.EventId);
		Assert.Equal("massacre-season-2", events[TimedEventType.Massacre].NextEvent.EventId);
	}

	[Fact]
	public void ArenaRecords_FetchAndReportRaiseTheRecordAndRewards() {
		UserEventRecordManager manager = UserEventRecordManager.Instance;
		OnlineArenaUserEventRecord fetched = null;
		OnlineArenaUserEventRecord updated = null;
		Rewards rewards = null;
		Action<OnlineArenaUserEventRecord> onFetched = r => fetched = r;
		Action<OnlineArenaUserEventRecord, Rewards> onUpdated = (r, w) => { updated = r; rewards = w; };
		manager.UserRecordFetched += onFetched;
		manager.UpdatedUserRecord += onUpdated;
		// Both calls raise their events before they return, because the assertions below still see
		// the values after the handlers are removed in finally; removing them keeps the shared
		// Instance from calling these closures in later tests.
		try {
			manager.FetchUserRecord("arena-season-1");
			manager.ReportQuestResult("arena-season-1", 2, true);
		} finally {
			manager.UserRecordFetched -= onFetched;
			manager.UpdatedUserRecord -= onUpdated;
		}
		Assert.Equal("21", fetched.Id);
		Assert.Equal("abc", fetched.Name);
		Assert.Equal(234, fetched.Rank);
		Assert.Equal(455, fetched.Trophies);
		// The record passed with the update becomes the manager's OnlineEventUser.
		Assert.Same(updated, manager.OnlineEventUser);
		Assert.Equal(20, rewards.AvailableRewards[EventRewardType.Cash]);
		Assert.Equal(40, rewards.AvailableRewards[EventRewardType.Gold]);
	}

	[Fact]
	public void ArenaRecords_UndecodableOrMissingReplyRaisesRequestFailed() {
		UserEventRecordManager manager = UserEventRecordManager.Instance;
		List<string> failures = new List<string>();
		Action<string> onFailed = failures.Add;
		// The private handler takes a success flag and the reply text; calling it directly needs
		// no network.
		MethodInfo handle = typeof(UserEventRecordManager).GetMethod("HandleUserRecordFetched", BindingFlags.NonPublic | BindingFlags.Instance);
		manager.RequestFailed += onFailed;
		try {
			// The JSON lacks the comma after 234, so decoding fails and "Server Response is
			// invalid" is raised; the unsuccessful call with a null reply then raises "Connection
			// Failure", in that order.
			handle.Invoke(manager, new object[] { true, "{\"userRecord\": {\"rank\": 234\"trophies\": 455}}" });
			handle.Invoke(manager, new object[] { false, null });
		} finally {
			manager.RequestFailed -= onFailed;
		}
		Assert.Equal(new[] { "Server Response is invalid", "Connection Failure" }, failures);
	}

	[Fact]
	public void ArenaTiers_TrophiesTiersAndGearAdvice() {
		OnlineArenaGame game = new OnlineArenaGame();
		// 230 trophies fall in tier 4; 5000 is capped at tier 10.
		Assert.Equal(4, game.GetTierForTrophies(230));
		Assert.Equal(10, game.GetTierForTrophies(5000));
		Assert.Equal(200, game.GetTrophiesRequiredToUnlockTier(4));
		// A tier past the last, 11, needs 0 trophies and gains 0 per win, rather than throwing.
		Assert.Equal(0, game.GetTrophiesRequiredToUnlockTier(11));
		Assert.Equal(30, game.GetTrophiesGainedOnWin(10));
		Assert.Equal(0, game.GetTrophiesGainedOnWin(11));

		List<Mission> city1Hunting = RegionManager.Instance.GetFirstRegion().HuntingSeries.missions;
		// Tier 4 of city 1 lists quests [2, 3]; tier 10 runs to quest 3; city 2's tier 10 runs to
		// quest 4, past its three hunting missions.
		Assert.Same(city1Hunting[2].GetRecommendedGears(), game.GetGearAdvice(1, 4));
		Assert.Same(city1Hunting[1].GetRecommendedGears(), game.GetGearAdvice(1, 3));
		Assert.Same(city1Hunting[2].GetRecommendedGears(), game.GetGearAdvice(1, 10));
		// A quest past the end of the region's hunting missions gives null.
		Assert.Null(game.GetGearAdvice(2, 10));
	}

	[Fact]
	public void ArenaRewards_PerTrophyCount_EnergyMapped_NoneWithoutEntry() {
		OnlineArenaRewardManager rewards = new OnlineArenaRewardManager();
		Assert.Equal(new[] { 50, 120, 200, 300 }, rewards.RewardThresholds);
		Assert.Equal(100, rewards.GetRewardForTrophy(50).AvailableRewards[EventRewardType.Cash]);
		// 200 is one of the thresholds, yet asking for its reward gives null.
		Assert.Null(rewards.GetRewardForTrophy(200));
		IDictionary<EventRewardType, object> top = rewards.GetRewardForTrophy(300).AvailableRewards;
		Assert.Equal(5, top[EventRewardType.Energy]);
		Assert.Equal(1, top[EventRewardType.PowerupRadar]);
		// Energy and radar entries are mapped to their reward types, while an entry of type None
		// is left out of the dictionary.
		Assert.False(top.ContainsKey(EventRewardType.None));
	}

	[Fact]
	public void ArenaMatchMaker_RaisesToItsListeners() {
		OnlineArenaMatchMaker matchMaker = new OnlineArenaMatchMaker();
		// Raising with no listeners attached must not throw.
		matchMaker.RaiseMatchFound(new Hashtable());
		Hashtable session = new Hashtable();
		Hashtable found = null;
		List<SearchFailureReason> reasons = new List<SearchFailureReason>();
		matchMaker.MatchFound += s => found = s;
		matchMaker.NoMatchFound += reasons.Add;
		matchMaker.RaiseMatchFound(session);
		matchMaker.RaiseNoMatchFound(SearchFailureReason.EventEnded);
		// Listeners get the same Hashtable instance that was raised.
		Assert.Same(session, found);
		Assert.Equal(new[] { SearchFailureReason.EventEnded }, reasons);
	}

	[Fact]
	public void OnlineArenaTestScript_StartRunsThroughOnTheShippedData() {
		TextWriter output = Console.Out;
		TextWriter errors = Console.Error;
		// The script writes its results to the console, so both streams go into one StringWriter
		// and are restored in finally so later tests print normally again.
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Console.SetError(log);
		try {
			new GameObject("arena test").AddComponent<OnlineArenaTest>();
			// One frame is stepped so that the new component's Start runs through the shipped
			// data.
			UnityEngine.Host.Step(0.1f);
		} finally {
			Console.SetOut(output);
			Console.SetError(errors);
		}
		string text = log.ToString();
		Assert.Contains("GetTierForTrophies 4", text);
		Assert.Contains("rewards are 300", text);
		Assert.Contains("Trophy unlocked is 4", text);
		// An exception that is only logged and never thrown still fails the test.
		Assert.DoesNotContain("Exception", text);
	}
}
