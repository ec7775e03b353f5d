/*
 * Extends the base record with a trophy count that stays settable after construction, unlike the
 * inherited id, name and rank. The same file holds a MonoBehaviour whose Start builds an
 * OnlineArenaGame and an OnlineArenaRewardManager and logs tier and trophy lookups. It then walks
 * the reward thresholds and logs either the cash reward or the tier for that count. Its three
 * handler methods only log record fields.
 */
namespace Cynora.ProjectZ.TimedEvents.OnlineArena
{

	public class OnlineArenaUserEventRecord : UserEventRecord
	{

		public OnlineArenaUserEventRecord(string id, string name, int rank, int trophies) : base(id, name, rank)
		{
			Trophies = trophies;
		}

		public int Trophies { get; set; }
	}

}

/*
 * Temp script to use for OnlineArena Test
 * 
 */
public class OnlineArenaTest : UnityEngine.MonoBehaviour {


	// Use this for initialization
	void Start () {

		// Constructing OnlineArenaGame loads TierData from Resources at once, so this asset must
		// exist.
		Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaGame game = new Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaGame();
		UnityEngine.Debug.Log("GetTierForTrophies " + game.GetTierForTrophies(230));

		// Tier 10 equals MAX_TIER, so it passes the bound check and reads index 9 of the per-tier
		// list.
		UnityEngine.Debug.Log(game.GetTrophiesGainedOnWin(10));
		UnityEngine.Debug.Log(game.GetTrophiesRequiredToUnlockTier(4));

        Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaRewardManager rewardManager = new Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaRewardManager();
        System.Collections.Generic.List<int> thresholds = rewardManager.RewardThresholds;
	    foreach (int trophy in thresholds)
	    {
            Cynora.ProjectZ.TimedEvents.Rewards reward = rewardManager.GetRewardForTrophy(trophy);
	        if (reward != null)
	        {
                // Indexing with Cash throws KeyNotFoundException when this reward entry has no
                // "cash" key.
                UnityEngine.Debug.Log("rewards are " + reward.AvailableRewards[Cynora.ProjectZ.TimedEvents.EventRewardType.Cash]);
	        }else
                UnityEngine.Debug.Log("Trophy unlocked is " + game.GetTierForTrophies(trophy));
	    }

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void EventAvailable(Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaUserEventRecord user)
    {
        UnityEngine.Debug.Log("User profile " + user.Trophies);
    }

    void UserProfileFetched(Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaUserEventRecord record)
    {
        UnityEngine.Debug.Log("User Record is " + record.Id + " " + record.Name + " " + record.Trophies);
    }

    void UpdatedUserProfile(Cynora.ProjectZ.TimedEvents.OnlineArena.OnlineArenaUserEventRecord record, Cynora.ProjectZ.Bonus bonus)
    {
        UnityEngine.Debug.Log("User Record is " + record.Id + " " + record.Name + " " + record.Trophies + " " + bonus);
    }

}
