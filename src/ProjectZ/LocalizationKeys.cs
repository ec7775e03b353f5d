/*
 * Keys of the localized texts (Resources/Localization) that the screens look up.
 */
namespace Cynora.ProjectZ {
	public static class LocalizationKeys {
		/// <summary>"[Network]" in the text is replaced by the network's name.</summary>
		public const string LOGIN_WITH_NETWORK_KEY = "LOGIN_WITH_NETWORK";
		/// <summary>{0} the promo code, {1} the redeem reward, {2} the share reward.</summary>
		public const string SHARE_GOLD_TEXT_KEY = "SHARE_GOLD_TEXT";
		public const string STAMINA_IS_FULL_KEY = "STAMINA_IS_FULL";
		/// <summary>{0} the time left to the next stamina unit.</summary>
		public const string STAMINA_REFILL_INST_KEY = "STAMINA_REFILL_INST";
	}
}
