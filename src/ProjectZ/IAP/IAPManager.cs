/*
 * The game's in-app purchases: the items from the IAP items data and the Google Play store that
 * sells them, which is asked for its prices as soon as it is built. A bought power-ups pack adds
 * its units to the power-ups inventory.
 */
using System.Collections;
using UnityEngine;
using Cynora.Behaviours;
using Cynora.IAP;

namespace Cynora.ProjectZ.IAP {
	public class IAPManager : UnityPersistentSingleton<IAPManager> {
		private const string IAP_ITEMS_FILE_PATH = "Data/IAP/iapItems";

		public IAPAssets Assets { get; private set; }

		public IAPStore Store { get; private set; }

		protected override void Awake() {
			base.Awake();
			Assets = new IAPAssets(MiniJSON.jsonDecode(Resources.Load<TextAsset>(IAP_ITEMS_FILE_PATH).text) as Hashtable);
			Store = new IAPStoreAndroidImpl(Assets, AndroidKeys.LicenseKey);
			Store.PurchaseSucceeded += OnPurchaseSucceeded;
			Store.RefreshAssets();
		}

		private void OnDestroy() {
			Store.PurchaseSucceeded -= OnPurchaseSucceeded;
		}

		private void OnPurchaseSucceeded(IAPStore store, IAPTransaction transaction) {
			PowerupsPack pack = transaction.Item as PowerupsPack;
			if (pack != null) {
				PowerupsInventory.Instance.Add(PowerupType.BulletTime, pack.BulletTimeUnits);
				PowerupsInventory.Instance.Add(PowerupType.FatalArrow, pack.FatalArrowUnits);
				PowerupsInventory.Instance.Add(PowerupType.Radar, pack.RadarUnits);
			}
		}
	}
}
