/*
 * The pop-up that offers in-app purchases when the player is short of a currency; it keeps the
 * amount the player needs.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class UIIAPPopUpScreenController : MonoBehaviour {
		public int AmountRequired { get; private set; }

		public PurchaseCurrency Currency { get; private set; }

		public void SetAmountRequired(int amount, PurchaseCurrency currency) {
			AmountRequired = amount;
			Currency = currency;
		}
	}
}
