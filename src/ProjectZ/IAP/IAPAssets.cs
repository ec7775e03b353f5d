/*
 * The items the game sells for real money, built from the IAP items data: the power-ups packs,
 * under "powerupsPacks".
 */
using System.Collections;
using System.Collections.Generic;
using Cynora.IAP;

namespace Cynora.ProjectZ.IAP {
	public class IAPAssets : IIAPAssets {
		public IAPAssets(Hashtable data) {
			PowerupsPacks = new List<PowerupsPack>();
			foreach (Hashtable packData in data["powerupsPacks"] as ArrayList) {
				PowerupsPacks.Add(new PowerupsPack(packData));
			}
			AllItems = PowerupsPacks.ConvertAll<IAPItem>(pack => pack);
		}

		public List<PowerupsPack> PowerupsPacks { get; private set; }

		public List<IAPItem> AllItems { get; private set; }

		/// <summary>
		/// Null when no item has that product identifier.
		/// </summary>
		public IAPItem GetItem(string productIdentifier) {
			return AllItems.Find(item => item.ProductIdentifier == productIdentifier);
		}
	}
}
