/*
 * Loads the tier data JSON once, in the constructor: a quest table per city, the trophy thresholds
 * that unlock each tier, and the trophies won per tier. Tier numbers are 1-based and index the
 * lists at tierNum - 1. Lookups for tiers past MAX_TIER log or return 0. Gear advice turns a city
 * and tier into one mission of that city's hunting series, found through RegionManager, and
 * returns that mission's recommended gear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cynora.Types;
using System.Linq;
using UnityEngine;

namespace Cynora.ProjectZ.TimedEvents.OnlineArena
{
    public class OnlineArenaGame
    {
        public const int MAX_TIER = 10;
        private const string TIER_DATA_FILE_PATH = "Data/TimedEvents/OnlineArena/TierData";
        private Hashtable tierQuests;
        private List<int> unlockTierThresholds,numOfTrophiesWonPerTier; 

        public OnlineArenaGame ()
        {
            Initialize();
        }

        public int GetTierForTrophies(int trophies)
        {
            // The tier is the number of thresholds at or below the trophy count. For example,
            // thresholds 0, 100 and 250 with 230 trophies give tier 2.
            return unlockTierThresholds.Count(n => n <= trophies);
        }

        public int GetTrophiesRequiredToUnlockTier (int tierNum)
        {
			// Only the upper bound is checked; a tierNum of 0 or less indexes below zero and
			// throws ArgumentOutOfRangeException.
			if (tierNum <= MAX_TIER)
            	return this.unlockTierThresholds[tierNum - 1];
			Debug.Log("Exceeded Max Tier");
			return 0;
        }

        public int GetTrophiesGainedOnWin (int tierNum)
        {
			if (tierNum <= MAX_TIER)
            	return this.numOfTrophiesWonPerTier[tierNum - 1];
			return 0;
        }

        public Dictionary<BowAttributeCode, BaseValue> GetGearAdvice (int cityNum, int tierNum)
        {
			string cityKey = string.Format("city-{0}", cityNum);
			string tierKey = string.Format("tier-{0}",tierNum);

			Hashtable data = tierQuests[cityKey] as Hashtable;
			// The MAX_TIER entry is an object whose "to" field names the quest. Every other tier
			// is an array of quest numbers.
			if (tierNum == MAX_TIER)
            {
				Hashtable maxTierData = data[tierKey] as Hashtable;
				return GetRecommendedGears(cityNum, Convert.ToInt32(maxTierData["to"]));
			}
            else
            {
				ArrayList tierQuestNumbers = data[tierKey] as ArrayList;
				// The largest quest number in the tier's array is used; [3, 5, 4] picks quest 5.
				return GetRecommendedGears(cityNum,tierQuestNumbers.Cast<int>().ToList().Max());
			} 
        }

		private void Initialize()
		{
			// Resources.Load returns null for a missing asset, and reading .text then throws, so
			// construction fails.
			Hashtable rawData = MiniJSON.jsonDecode (Resources.Load<TextAsset>(TIER_DATA_FILE_PATH).text) as Hashtable;
			tierQuests = BuildTierQuest (rawData);
			unlockTierThresholds = BuildUnlockTierThresholds (rawData);
			numOfTrophiesWonPerTier = BuildNumOfTrophiesWonPerTier (rawData);
		}

		private  Hashtable BuildTierQuest (Hashtable data)
		{
			return data ["quest"] as Hashtable;
		}

		private List<int> BuildUnlockTierThresholds (Hashtable data)
		{
			Hashtable unlockJson = data["unlockTierThresholds"] as Hashtable;
			return (unlockJson["tropies"] as ArrayList).Cast<int>().ToList();
		}

		private List<int> BuildNumOfTrophiesWonPerTier (Hashtable data)
		{
			return (data ["numOfTropiesWonPerTier"] as ArrayList).Cast<int>().ToList();
		}

		private static Dictionary<BowAttributeCode,BaseValue>  GetRecommendedGears (int cityNum ,int questNum)
		{
			List<RegionData> regions = RegionManager.Instance.GetAllRegions();
			// cityNum and questNum are 1-based. A number above the region or mission count returns
			// null, which callers of GetGearAdvice receive unchanged.
			if ( cityNum <= regions.Count ) {
				List<Mission> missions = regions[ cityNum - 1].HuntingSeries.missions;
				if (questNum <= missions.Count)
					return missions[ questNum - 1].GetRecommendedGears();
			}
			return null;
		}
	}
}
