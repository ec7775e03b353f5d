/*
 * Drives one HUD power-up button, chosen by powerupType. Its label shows how many units the
 * inventory holds, or a plus sprite when there are none, refreshed on "MissionStarted" and after
 * any store purchase of a PowerupsPack. Pressing it either activates the power-up through
 * PowerupsManager and locks the button, or pauses the game and opens the power-ups store on this
 * type's pack. Init must run before any press, since it caches the singletons both paths use.
 */
using UnityEngine;
using Cynora.GUI.nGUI;
using Cynora.Behaviours;
using Cynora.ProjectZ.IAP;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenPowerupController : MonoBehaviour
    {
        /// <summary>
        /// Selects which inventory count, manager call and store pack this button uses; a type
        /// other than the three handled does nothing on activation.
        /// </summary>
        public PowerupType powerupType;
        public UILabel lbPowerupUnits;
        public UISprite sprtBtnPlus;

        private PowerupsInventory powerupsInventory;
        private UIRootController uiRootController;
        private PowerupsManager powerupsManager;
        private IAPManager iapManager;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            powerupsInventory = PowerupsInventory.Instance;

            uiRootController = UnityPersistentSingleton<UIRootController>.Instance;
            powerupsManager = UnityPersistentSingleton<PowerupsManager>.Instance;
            iapManager = UnityPersistentSingleton<IAPManager>.Instance;

            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
            iapManager.Store.PurchaseSucceeded += OnPurchaseSucceeded;
        }

        private void OnDestroy()
        {
            // The store outlives the HUD, so its handler leaves with this button.
            if (iapManager != null)
                iapManager.Store.PurchaseSucceeded -= OnPurchaseSucceeded;
        }

        private void SetPowerupUnits(string text)
        {
            lbPowerupUnits.text = text;
        }

        private uint GetPowerupUnits()
        {
            return powerupsInventory.Count(powerupType);
        }

        /// <summary>
        /// Exactly one of the count label and the plus sprite is visible: 3 units shows "3" and
        /// hides the plus, while 0 shows only the plus.
        /// </summary>
        private void ShowPowerupUnits()
        {
            uint powerUpUnits = GetPowerupUnits();
            if (powerUpUnits > 0)
            {
                SetPowerupUnits(powerUpUnits.ToString());
                lbPowerupUnits.gameObject.SetActive(true);
                sprtBtnPlus.gameObject.SetActive(false);
            }
            else
            {
                lbPowerupUnits.gameObject.SetActive(false);
                sprtBtnPlus.gameObject.SetActive(true);
            }
        }

        private void ActivatePowerup()
        {
            switch (powerupType)
            {
                case PowerupType.BulletTime:
                    powerupsManager.BulletTimeManager.ActivateBulletTime();
                    break;

                case PowerupType.FatalArrow:
                    powerupsManager.FatalArrowManager.ActivateFatalArrow();
                    break;

                case PowerupType.Radar:
                    powerupsManager.RadarManager.ActivateRadar();
                    break;
            }
        }

        private void DisableButton()
        {
            // Turning off the collider stops further presses; nothing in this class turns it back
            // on.
            GetComponent<BoxCollider>().enabled = false;
        }

        private void ShowIAPScreen()
        {
            PowerupsPack powerupsPack = null;
            // Each case takes the first pack holding units of this type only, so mixed packs are
            // skipped; if none matches, Find gives null and that null is passed to the store
            // screen.
            switch (powerupType)
            {
                case PowerupType.BulletTime:
                    powerupsPack = iapManager.Assets.PowerupsPacks.Find(x => x.BulletTimeUnits > 0 &&
                                                                             x.FatalArrowUnits == 0 &&
                                                                             x.RadarUnits == 0);
                    break;

                case PowerupType.FatalArrow:
                    powerupsPack = iapManager.Assets.PowerupsPacks.Find(x => x.BulletTimeUnits == 0 &&
                                                                             x.FatalArrowUnits > 0 &&
                                                                             x.RadarUnits == 0);
                    break;

                case PowerupType.Radar:
                    powerupsPack = iapManager.Assets.PowerupsPacks.Find(x => x.BulletTimeUnits == 0 &&
                                                                             x.FatalArrowUnits == 0 &&
                                                                             x.RadarUnits != 0);
                    break;
            }

            uiRootController.panPowerupsScreen.GetComponent<UIPowerupsScreenBaseController>().ShowPowerupIAP(powerupsPack);
        }

        private void OnMissionStart(Mission mission)
        {
            ShowPowerupUnits();
        }

        private void OnPurchaseSucceeded(Cynora.IAP.IAPStore store, Cynora.IAP.IAPTransaction transaction)
        {
            // Compares the exact runtime type, so only transactions whose item is a PowerupsPack
            // itself refresh the count.
            if (transaction.Item.GetType() == typeof(PowerupsPack))
            {
                ShowPowerupUnits();
            }
        }

        private void OnBtnPowerupPress()
        {
            uint powerupUnits = GetPowerupUnits();
            if (powerupUnits > 0)
            {
                // This method does not change the inventory count itself; the label then reads
                // "ON" rather than a number.
                ActivatePowerup();
                DisableButton();
                SetPowerupUnits("ON");
            }
            else
            {
                GameManager.Instance.PauseGame();
                ShowIAPScreen();
            }
        }
    }
}
