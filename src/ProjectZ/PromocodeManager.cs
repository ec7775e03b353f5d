/*
 * The player's own promo code and redeem state. The user ID comes from the social sign-in
 * ("SocialGamingNetworkLogInSucceeded"); with it the manager asks PromocodeProvider for the code,
 * the gold rewards and whether the user has already redeemed a code, raising an event as each
 * becomes known. A successful redeem marks the user as redeemed and pays RedeemGoldReward into
 * the wallet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Cynora.Behaviours;
using Cynora.Promocode;
using Cynora.Utils;

namespace Cynora.ProjectZ {
	public class PromocodeManager : UnityPersistentSingleton<PromocodeManager> {
		public event Action<PromocodeManager> UserIdAvailable;
		public event Action<PromocodeManager> PromocodeAvailable;
		public event Action<PromocodeManager> PromocodeRedeemedInfoAvailable;

		private string userId;

		public bool IsUserIdAvailable {
			get { return userId != null; }
		}

		public bool IsPromocodeAvailable {
			get { return Promocode != null; }
		}

		public bool IsPromocodeRedeemedInfoAvailable { get; private set; }
		public bool IsPromocodeRedeemed { get; private set; }
		public string Promocode { get; private set; }
		public uint RedeemGoldReward { get; private set; }
		public uint ShareGoldReward { get; private set; }

		protected override void Awake() {
			base.Awake();
			Messenger.AddListener<ISocialPlatform>("SocialGamingNetworkLogInSucceeded", OnLogInSucceeded);
			PromocodeProvider.Instance.PromocodeQuerySucceeded += OnPromocodeQuerySucceeded;
			PromocodeProvider.Instance.RedeemSucceeded += OnRedeemSucceeded;
		}

		void OnDestroy() {
			Messenger.RemoveListener<ISocialPlatform>("SocialGamingNetworkLogInSucceeded", OnLogInSucceeded);
			PromocodeProvider.Instance.PromocodeQuerySucceeded -= OnPromocodeQuerySucceeded;
			PromocodeProvider.Instance.RedeemSucceeded -= OnRedeemSucceeded;
		}

		public List<string> GetUserIds() {
			return new List<string> { userId };
		}

		private void OnLogInSucceeded(ISocialPlatform platform) {
			userId = platform.localUser.id;
			DelegateUtils.SafeInvokeHandlers(UserIdAvailable, this);
			PromocodeProvider.Instance.Query(GetUserIds());
		}

		private void OnPromocodeQuerySucceeded(List<string> userIds, Hashtable data) {
			RedeemGoldReward = Convert.ToUInt32(data["redeemGoldReward"]);
			ShareGoldReward = Convert.ToUInt32(data["shareGoldReward"]);
			Promocode = data["promocode"] as string;
			DelegateUtils.SafeInvokeHandlers(PromocodeAvailable, this);

			IsPromocodeRedeemed = (bool)data["redeemed"];
			IsPromocodeRedeemedInfoAvailable = true;
			DelegateUtils.SafeInvokeHandlers(PromocodeRedeemedInfoAvailable, this);
		}

		private void OnRedeemSucceeded(List<string> userIds, Hashtable data) {
			IsPromocodeRedeemed = true;
			Wallet.Instance.AddGold(RedeemGoldReward);
		}
	}
}
