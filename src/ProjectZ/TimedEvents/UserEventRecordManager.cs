/*
 * Lazily created singleton that answers record requests with the fixed Server strings.
 * FetchUserRecord and ReportQuestResult ignore their arguments and pass a success flag and that
 * JSON to the handlers. The handlers decode the JSON, build an OnlineArenaUserEventRecord, store
 * it in OnlineEventUser, and raise UserRecordFetched or UpdatedUserRecord. When decoding yields no
 * table, RequestFailed fires with a message chosen by the success flag. All events fire
 * synchronously inside the calling method, so listeners must be attached before the call.
 */
using System;
using System.Collections;
using Cynora.Behaviours;
using Cynora.Persistence;
using Cynora.ProjectZ.TimedEvents.OnlineArena;

namespace Cynora.ProjectZ.TimedEvents
{
	public class UserEventRecordManager
	{
        private const string KEY_USERID = "Cynora.ProjectZ.TimedEvents.UserId";
        private static UserEventRecordManager instance = null;

        public event Action<OnlineArenaUserEventRecord> UserRecordFetched;

        public event Action<OnlineArenaUserEventRecord, Rewards> UpdatedUserRecord;

        public event Action<String> RequestFailed;

        /// <summary>
        /// Replaced on every successful build, so it holds the last record decoded, or null before
        /// the first.
        /// </summary>
        public OnlineArenaUserEventRecord OnlineEventUser { get; private set; }

        public void FetchUserRecord(string eventId)
        {
            HandleUserRecordFetched(true, Server.OnlineUserRecord);
        }

        public void ReportQuestResult(string eventId, int tierNum, bool isWin)
        {
            HandleUpdatedUserRecord(true, Server.OnlineUpdatedUserRecord);
        }

        private void HandleUserRecordFetched(bool requestSuccess, string json)
		{
            if (requestSuccess)
            {
                Hashtable decodedData = DecodeJson(json) as Hashtable;
                // Text that does not decode to a JSON object gives a non-table result here and is
                // reported as an invalid response.
                if (decodedData != null)
                {
                    RaiseUserRecordFetched(BuildOnlineArenaUserEventRecord(decodedData));
                    return;
                }
            }
            // Reached with requestSuccess true only when the text arrived but did not decode,
            // which gives "Server Response is invalid"; false gives "Connection Failure".
            RaiseError(requestSuccess);
		}
        
        private void HandleUpdatedUserRecord(bool requestSuccess, string json)
        {
			if (requestSuccess) {
					Hashtable decodedData = DecodeJson (json) as Hashtable;
					if (decodedData != null) {
						// The record is built before the rewards. A reply without a "rewards"
						// object passes null to the Rewards constructor, which throws, so no event
						// is raised.
						RaiseUpdatedUserRecord (BuildOnlineArenaUserEventRecord (decodedData), GetReward (decodedData));
						return;
					}
				}
            RaiseError(requestSuccess);
        }

        private void RaiseUserRecordFetched(OnlineArenaUserEventRecord userRecord)
        {
            if (UserRecordFetched != null)
                UserRecordFetched(userRecord);
        }

        private void RaiseUpdatedUserRecord(OnlineArenaUserEventRecord userRecord, Rewards rewards)
        {
            if (UpdatedUserRecord != null)
                UpdatedUserRecord(userRecord, rewards);
        }

        private void RaiseError(bool requestSuccess)
		{
			if (requestSuccess)
				RaiseRequestFailed ("Server Response is invalid");
			else
				RaiseRequestFailed ("Connection Failure");
		}

        private void RaiseRequestFailed(string failureMessage)
        {
            if (RequestFailed != null)
                RequestFailed(failureMessage);
        }

        private OnlineArenaUserEventRecord BuildOnlineArenaUserEventRecord(Hashtable decodedData)
        {
            var userRecord = decodedData["userRecord"] as Hashtable;
            // A missing "userRecord" makes the indexer throw. That exception is not caught, so it
            // reaches the caller instead of RequestFailed. Missing rank or trophies become 0,
            // because Convert.ToInt32 maps null to 0.
            OnlineEventUser = new OnlineArenaUserEventRecord(userRecord["userId"] as string, userRecord["userName"] as string, Convert.ToInt32(userRecord["rank"]),Convert.ToInt32(userRecord["trophies"]));
            return OnlineEventUser;
        }

        private Rewards GetReward(Hashtable decodedData)
		{
			var rewardsData = decodedData["rewards"] as Hashtable;
			return new Rewards (rewardsData);
        }

        /// <summary>
        /// Writes only a non-empty id, so an empty one never replaces a stored value.
        /// </summary>
        static private void CacheUserId(string userId)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                PersistentStoreFactory.GetPersistentStore().SetString(KEY_USERID, userId);
            }
        }

        static private string GetCachedId()
        {
            if (PersistentStoreFactory.GetPersistentStore().HasKey(KEY_USERID))
            {
                // Returns the stored id when the key exists, and null otherwise, so "never stored"
                // stays distinct from an empty string.
                return PersistentStoreFactory.GetPersistentStore().GetString(KEY_USERID,string.Empty);
            }

            return null;
        }

        private object DecodeJson(string json)
        {
            return MiniJSON.jsonDecode(json);
        }

        public static UserEventRecordManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new UserEventRecordManager();
                return instance;
            }
        }
	}
}
