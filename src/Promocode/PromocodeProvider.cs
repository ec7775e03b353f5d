/*
 * Client of the promo code server. Query asks for the users' own code, the two gold rewards and
 * whether they have redeemed a code; Redeem sends a code someone else shared. Each request runs as
 * a coroutine on the CoroutineScheduler and answers through the events. An error is a
 * localization key: the server's own, or REQUEST_FAILED_KEY when the server cannot be reached or
 * answers something unreadable. The server's address comes from the settings file, by build type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Cynora.Behaviours;
using Cynora.Utils;

namespace Cynora.Promocode {
	public class PromocodeProvider {
		// The build this is; picks the server address only.
		private const BuildType BUILD_TYPE = BuildType.Prod;
		private const string SETTINGS_PATH = "Data/Settings/PromocodeServer";
		private const string REQUEST_FAILED_KEY = "Promocode.RequestFailed";

		private static PromocodeProvider instance;

		public event Action<List<string>, Hashtable> PromocodeQuerySucceeded;
		public event Action<List<string>, string> PromocodeQueryFailed;
		public event Action<List<string>, Hashtable> RedeemSucceeded;
		public event Action<List<string>, string> RedeemFailed;

		/// <summary>
		/// Address of the server, ending in '/'; the settings file's entry for BUILD_TYPE unless a
		/// host points it elsewhere.
		/// </summary>
		public string BaseUrl { get; set; }

		private PromocodeProvider() {
			Hashtable settings = MiniJSON.jsonDecode(Resources.Load<TextAsset>(SETTINGS_PATH).text) as Hashtable;
			BaseUrl = settings[BUILD_TYPE.ToString()] as string;
		}

		public static PromocodeProvider Instance {
			get {
				if (instance == null) {
					instance = new PromocodeProvider();
				}
				return instance;
			}
		}

		public void Query(List<string> userIds) {
			Send(HttpMethod.GET, "promocode", userIds, string.Empty, (data, error) => {
				if (error == null) {
					DelegateUtils.SafeInvokeHandlers(PromocodeQuerySucceeded, userIds, data);
				} else {
					DelegateUtils.SafeInvokeHandlers(PromocodeQueryFailed, userIds, error);
				}
			});
		}

		public void Redeem(List<string> userIds, string code) {
			Send(HttpMethod.POST, "redeem", userIds, "code=" + Uri.EscapeDataString(code), (data, error) => {
				if (error == null) {
					DelegateUtils.SafeInvokeHandlers(RedeemSucceeded, userIds, data);
				} else {
					DelegateUtils.SafeInvokeHandlers(RedeemFailed, userIds, error);
				}
			});
		}

		private void Send(HttpMethod method, string path, List<string> userIds, string parameters, Action<Hashtable, string> done) {
			StringBuilder query = new StringBuilder(parameters);
			foreach (string userId in userIds) {
				query.Append(query.Length > 0 ? "&" : "").Append("userId=").Append(Uri.EscapeDataString(userId));
			}
			WWW www = method == HttpMethod.GET
				? new WWW(BaseUrl + path + "?" + query)
				: new WWW(BaseUrl + path, Encoding.UTF8.GetBytes(query.ToString()));
			UnityPersistentSingleton<CoroutineScheduler>.Instance.StartCoroutine(Await(www, done));
		}

		private IEnumerator Await(WWW www, Action<Hashtable, string> done) {
			yield return www;

			// A refusal carries {"error": key} along with its error status.
			Hashtable reply = string.IsNullOrEmpty(www.text) ? null : MiniJSON.jsonDecode(www.text) as Hashtable;
			if (reply != null && reply["error"] is string) {
				done(null, reply["error"] as string);
			} else if (www.error != null || reply == null) {
				Debug.Log("Promocode request failed: " + www.error);
				done(null, REQUEST_FAILED_KEY);
			} else {
				done(reply, null);
			}
		}
	}
}
