/*
 * Turns one reward entry, a table of reward names to amounts, into a dictionary keyed by
 * EventRewardType, keeping each value as decoded. Names map to types by exact, case-sensitive
 * match, and unknown names map to None.
 */
namespace Cynora.ProjectZ.TimedEvents
{
    using ProjectZ;
    using System.Collections;
    using System.Collections.Generic;

    public class Rewards
    {
        private const string CASH = "cash";
        private const string GOLD = "gold";
        private const string POWERUP_RADAR = "powerupRadar";
        private const string POWERUP_SLOW_TIME = "powerupSlowTime";
        private const string POWERUP_FATAL = "powerupFatal";
        private const string ENERGY = "energy";
        private const string BOW = "bow";

        private IDictionary<EventRewardType, object> availableRewards = new Dictionary<EventRewardType, object>();

        public Rewards(Hashtable data)
        {
            MapRewardToRewardType(data);
        }

        public IDictionary<EventRewardType, object> AvailableRewards => this.availableRewards;

        private void MapRewardToRewardType(Hashtable data)
        {
            foreach (string key in data.Keys)
            {
                // Two unrecognised keys both become None, so the later one overwrites the earlier.
                // A null data table throws NullReferenceException at data.Keys.
                this.availableRewards[ConvertJsonKeyToRewardType(key)] = data[key];
            }
        }

        private static EventRewardType ConvertJsonKeyToRewardType(string key)
        {
            if (key == null)
            {
                return EventRewardType.None;
            }
            // "cash" is tested first; every other name is compared in turn below, and the first
            // match wins.
            if (key != CASH)
            {
                if (key == GOLD)
                {
                    return EventRewardType.Gold;
                }
                if (key == POWERUP_SLOW_TIME)
                {
                    return EventRewardType.PowerupSlowTime;
                }
                if (key == POWERUP_RADAR)
                {
                    return EventRewardType.PowerupRadar;
                }
                if (key == POWERUP_FATAL)
                {
                    return EventRewardType.PowerupFatal;
                }
                if (key == BOW)
                {
                    return EventRewardType.Bow;
                }
                return key == ENERGY ? EventRewardType.Energy : EventRewardType.None;
            }
            return EventRewardType.Cash;
        }
    }
}
