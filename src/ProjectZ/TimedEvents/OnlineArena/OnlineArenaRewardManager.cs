/*
 * Reads the reward JSON once, when constructed: a list of trophy counts that grant rewards, and a
 * table of rewards keyed "trophy-N". GetRewardForTrophy builds a fresh Rewards object from the
 * matching entry, or returns null when that count has no entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ.TimedEvents.OnlineArena
{
    public class OnlineArenaRewardManager
    {
        private const string REWARD_DATA_FILE_PATH = "Data/TimedEvents/OnlineArena/RewardData";

        private Hashtable rewardsPerTrophy;

		public OnlineArenaRewardManager ()
		{
            Initialize(REWARD_DATA_FILE_PATH);
		}

        public List<int> RewardThresholds { get; private set; }

        public Rewards GetRewardForTrophy(int trophyNum)
        {
            string key = GetKeyForTrophy(trophyNum);
            if (rewardsPerTrophy.ContainsKey(key))
                return new Rewards(rewardsPerTrophy[key] as Hashtable);
            return null;
        }
		
		private void Initialize(string filepath)
		{
            Hashtable data = MiniJSON.jsonDecode(Resources.Load<TextAsset>(filepath).text) as Hashtable;
            RewardThresholds = BuildRewardThresholds(data);
            rewardsPerTrophy = BuildRewardsPerTrophy(data);
		}

	    private List<int> BuildRewardThresholds (Hashtable data)
	    {
	        ArrayList list = data["rewardThresholds"] as ArrayList;
	        List<int> result = new List<int>();
	        // The foreach unboxes each element to int; an element not boxed as an int throws
	        // InvalidCastException.
	        foreach (int item in list)
	        {
                result.Add(item);
	        }
	        return result;
	    }

	    private Hashtable BuildRewardsPerTrophy (Hashtable data)
	    {
	       return data["rewards"] as Hashtable;
	    }

	    private string GetKeyForTrophy (int trophyNum)
	    {
	        // For example, 250 gives "trophy-250", which must match the JSON key exactly,
	        // including case.
	        return "trophy-" + trophyNum;
	    }
    }
}
