/*
 * Signs the player in to a social network through the engine's social platform (Google Play
 * Games on the device, which the log-in panel offers as GPlus). On success it broadcasts
 * "SocialGamingNetworkLogInSucceeded" with that platform, whose local user carries the user ID.
 */
using UnityEngine.SocialPlatforms;
using Cynora.Behaviours;

namespace Cynora.Social {
	public class SocialManager : UnityPersistentSingleton<SocialManager> {
		public void LogIn(SocialNetworkType networkType) {
			UnityEngine.Social.localUser.Authenticate(success => {
				if (success) {
					Messenger.Broadcast<ISocialPlatform>("SocialGamingNetworkLogInSucceeded", UnityEngine.Social.Active);
				}
			});
		}
	}
}
