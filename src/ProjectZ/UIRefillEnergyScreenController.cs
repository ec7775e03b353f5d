/*
 * Lets the player refill stamina with gold or a reward video, and shows a countdown to the next
 * stamina unit. OnEnable announces the screen and fills the labels. Unless stamina is at 10, it
 * also shows the refill button and starts a timer coroutine that rewrites the instruction label
 * once per second. A gold purchase refills 10 units and a watched video refills 1, and both close
 * the screen. OnDisable announces that the screen has closed.
 */
using UnityEngine;
using System.Collections;
using Cynora.Behaviours;
using Cynora.GUI.AlertView;

namespace Cynora.ProjectZ
{
	public class UIRefillEnergyScreenController : MonoBehaviour
	{
		private const string NOT_ENOUGH_STAMINA_TEXT = "Not Enough Stamina!";
		private const string GET_MORE_STAMINA_TEXT = "Get More Stamina!";
		public UILabel lbHeader;
		public UILabel lbGoldRequired;
		public UILabel lbInstruction;
		public UIWidget wdtRefillButton;
		public uint goldRequired = 10;
		UIRootController uiRootController;

		/// <summary>
		/// Any other header type leaves the header text unchanged.
		/// </summary>
		public void SetHeaderText(RefillEnergyHeaderType type)
		{
			if (type == RefillEnergyHeaderType.GetMoreStamina) {
				lbHeader.text = Localization.Get(GET_MORE_STAMINA_TEXT).ToUpper ();
			} else if (type == RefillEnergyHeaderType.NotEnoughStamina) {
				lbHeader.text = Localization.Get(NOT_ENOUGH_STAMINA_TEXT).ToUpper ();
			}
		}

		void OnEnable ()
		{
			Messenger.Broadcast<string> ("ScreenEnabled", ScreenCode.EnergyRefillScreen.FriendlyName);

			uiRootController = UnityPersistentSingleton<UIRootController>.Instance;
			lbInstruction.text = string.Format (Localization.Get(LocalizationKeys.STAMINA_REFILL_INST_KEY), 10);
			lbGoldRequired.text = goldRequired.ToString ();
			// At 10 units the refill button is hidden and the countdown is never started.
			if (UnityPersistentSingleton<EnergyManager>.Instance.CurrentEnergyUnits == 10) {
				wdtRefillButton.gameObject.SetActive (false);
				lbInstruction.text = Localization.Get(LocalizationKeys.STAMINA_IS_FULL_KEY);
			} else {
				wdtRefillButton.gameObject.SetActive (true);
				// Deactivating this GameObject also stops the running coroutine, so each enable
				// starts it again.
				StopCoroutine ("UpdateEnergyTimer");
				StartCoroutine (UpdateEnergyTimer ());
			}
		}

		void OnBtnRefillPress ()
		{
			// If the player is short of gold, the IAP pop-up opens with the required amount.
			// Otherwise the purchase is attempted, and a result other than Success changes
			// nothing.
			if (Wallet.Instance.Gold < goldRequired) {
				UnityPersistentSingleton<UIRootController>.Instance.panIAPPopUpScreen.GetComponent<UIIAPPopUpScreenController> ().SetAmountRequired (System.Convert.ToInt32 (goldRequired), PurchaseCurrency.Gold);
				UnityPersistentSingleton<UIRootController>.Instance.panIAPPopUpScreen.gameObject.SetActive (true);
			} else if (PurchaseableManager.Instance.PurchaseEnergy () == PurchaseAttemptResult.Success) {
				UnityPersistentSingleton<EnergyManager>.Instance.RefillEnergy (10);
				gameObject.SetActive (false);
				Messenger.Broadcast<string, uint> ("GoldSpent", "Energy", goldRequired);
				Messenger.Broadcast ("EnergyRefilled");
			}
		}

		IEnumerator UpdateEnergyTimer ()
		{
			var energyMgr = UnityPersistentSingleton<EnergyManager>.Instance;
			while (true) {
				string energyText = string.Empty;
				// Example: with 2 minutes 5 seconds left, the label shows "2:05" through the
				// instruction format. If stamina is not full and NextEnergyUnitTime has already
				// passed, energyText stays empty and the label keeps its last text.
				if (energyMgr.CurrentEnergyUnits == 10) {
					energyText = Localization.Get(LocalizationKeys.STAMINA_IS_FULL_KEY);
				} else if (System.DateTime.Compare (System.DateTime.Now, energyMgr.NextEnergyUnitTime) < 0) {
					System.TimeSpan timeLeft = energyMgr.NextEnergyUnitTime.Subtract (System.DateTime.Now);

					string strTimeLeft = timeLeft.Minutes.ToString () + ":" + timeLeft.Seconds.ToString ("00");

					energyText = string.Format (Localization.Get(LocalizationKeys.STAMINA_REFILL_INST_KEY), strTimeLeft);
				}

				if (!string.IsNullOrEmpty (energyText)) {
					lbInstruction.text = energyText;
				}
				yield return new WaitForSeconds (1);
			}
		}

		void OnBtnFreeGoldPress ()
		{
			uiRootController.panPromocodeScreen.gameObject.SetActive (true);
		}

		void OnVideoFinished (bool isShown)
		{
			// Only a shown video grants one unit, shows the alert and closes the screen. Audio is
			// unmuted in either case.
			if (isShown) 
			{
				UnityPersistentSingleton<EnergyManager>.Instance.RefillEnergy (1);
				UnityPersistentSingleton<AlertView>.Instance.Init ("Stamina Refilled by 1", null, "Ok");
				Messenger.Broadcast<AdLocation>("VideoWatched", AdLocation.Energy);
				gameObject.SetActive (false);
			}
            UnityPersistentSingleton<AudioManager>.Instance.UnmuteAudio();
		}

		void OnAltertViewClick (int buttonIndex)
		{
			// Only button index 0 acts: it closes this screen and opens the IAP screen on the gold
			// menu.
			if (buttonIndex == 0) {
				gameObject.SetActive (false);
				uiRootController.panIAPScreen.GetComponent<UIIAPScreenController> ().menu = UIIAPScreenController.Menu.GoldMenu;
				Cynora.GUI.nGUI.UIWindow.Show (uiRootController.panIAPScreen);
			}
		}

		void OnBtnDismissPress ()
		{
			gameObject.SetActive (false);
		}

		void OnFreeAdButtonClick ()
		{
			Messenger.Broadcast<AdLocation>("AdRewardVideoRequested", AdLocation.Store);
		}

    void OnDisable()
    {
      Messenger.Broadcast<string>("ScreenDisabled", ScreenCode.EnergyRefillScreen.FriendlyName);
    }
	}
}
