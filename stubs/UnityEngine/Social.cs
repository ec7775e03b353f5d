/*
 * Stand-in for the engine's Social API and UnityEngine.SocialPlatforms: one local platform whose
 * user signs in at once, with the id from the PROJECTZ_USER_ID environment variable
 * ("local-user" when unset).
 */
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
	}

	internal class LocalPlatform : ISocialPlatform {
		class LocalUser : ILocalUser {
			public string id { get; private set; } = "";

			public void Authenticate(Action<bool> callback) {
				id = Environment.GetEnvironmentVariable("PROJECTZ_USER_ID") ?? "local-user";
				if (callback != null) {
					callback(true);
				}
			}
		}

		public ILocalUser localUser { get; } = new LocalUser();
	}
}
