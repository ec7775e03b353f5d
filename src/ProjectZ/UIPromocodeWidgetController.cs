/*
 * Promo code panel that shows the player's own gold code for sharing and, when allowed, a field to
 * redeem someone else's code. OnEnable registers for PromocodeManager and PromocodeProvider events
 * and builds the first state from what the manager already knows; anything missing arrives later
 * through those events. While the code is unknown, animated dots and the device activity indicator
 * run, and the share button stays locked. Showing or hiding the redeem field plays a position
 * tween on the share section and an alpha tween on the redeem widget. OnDisable ends the loading
 * state and removes every handler OnEnable added.
 */
using UnityEngine;
using Cynora.Behaviours;
using Cynora.GUI.AlertView;
using Cynora.Persistence;
using Cynora.Social;
using Cynora.Promocode;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Messages;

namespace Cynora.ProjectZ
{
    public class UIPromocodeWidgetController : MonoBehaviour
    {
        public UIWidget wdtShareCode;
        public UIWidget wdtRedeemCode;
        public UIWidget wdtShareBtn;
        public UIWidget wdtRedeemBtn;
        public TweenPosition tweenPositionShareCode;
        public TweenAlpha tweenAlphRedeemCode;
        public UILabel lbPromocode;
        public UILabel lbRedeemCode;
        public UILabel lbShareCodeInstruction;
        /// <summary>
        /// ShowRedeemWidget tweens the share section from tweenPositionShareCodeFrom to
        /// tweenPositionShareCodeTo, and HideRedeemWidget tweens it back the other way.
        /// </summary>
        public Vector3 tweenPositionShareCodeFrom;
        public Vector3 tweenPositionShareCodeTo;
        public UITexture txrGoldIcon;
        public Texture goldIcon;

        private const string SHARE_CODE_TEXT = "Use my gold code, [Promocode], and get [Reward] free gold in Dead Among Us. Redeem it at http://redeem.example";
        private const string PROMOCODE_REWARD_REFERRAL_TYPE_KEY = "UIPromocodeWidgetController.PromocodeRedeem";

        private ISocialNetwork socialNetwork;
        private PromocodeManager promocodeManager;

        void OnEnable()
        {
            promocodeManager = UnityPersistentSingleton<PromocodeManager>.Instance;

            // Registering before the state checks means an event that fires while this panel is
            // open is not missed.
            RegisterForCallbacks();

            if (!promocodeManager.IsPromocodeAvailable)
            {
                Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                Handheld.StartActivityIndicator();
                StartCoroutine(ShowPromocodeLoading());
                DisableShareButton();
                // Until OnPromocodeAvailable runs, the instruction text is built with "..." where
                // the code goes.
                SetShareCodeText(promocodeManager.RedeemGoldReward, promocodeManager.ShareGoldReward, "...");
            }
            else
            {
                SetPromocode();
                EnableShareButton();
                SetShareCodeText(promocodeManager.RedeemGoldReward, promocodeManager.ShareGoldReward, promocodeManager.Promocode);
            }

            // There are three cases: unknown redeem status hides the redeem field until
            // OnPromocodeRedeemedInfoAvailable, known and not redeemed shows it, and already
            // redeemed leaves it as the scene has it.
            if (!promocodeManager.IsPromocodeRedeemedInfoAvailable)
            {
                wdtRedeemCode.gameObject.SetActive(false);
            }
            else if (!promocodeManager.IsPromocodeRedeemed)
            {
                ShowRedeemWidget();
            }

            txrGoldIcon.mainTexture = goldIcon;
        }

        public void OnRedeemWidgetAnimationComplete()
        {
            // Called when a tween ends. Only a near-transparent widget, as left by the fade-out in
            // HideRedeemWidget, is deactivated, so the end of the fade-in leaves the field
            // visible.
            if (wdtRedeemCode.alpha < 0.1f)
            {
                wdtRedeemCode.gameObject.SetActive(false);
            }
        }

        private void RegisterForCallbacks()
        {
            promocodeManager.PromocodeAvailable += OnPromocodeAvailable;
            promocodeManager.UserIdAvailable += OnUserIdsAvailable;
            promocodeManager.PromocodeRedeemedInfoAvailable += OnPromocodeRedeemedInfoAvailable;
            PromocodeProvider.Instance.RedeemSucceeded += OnRedeemSucceeded;
            PromocodeProvider.Instance.PromocodeQueryFailed += OnPromocodeQueryFailed;
            PromocodeProvider.Instance.RedeemFailed += OnRedeemFailed;
        }

        /// <summary>
        /// Must remove exactly the handlers RegisterForCallbacks adds; otherwise each re-enable
        /// would add another set, and a disabled panel would keep reacting to events.
        /// </summary>
        private void DeregisterForCallbacks()
        {
            promocodeManager.PromocodeAvailable -= OnPromocodeAvailable;
            promocodeManager.UserIdAvailable -= OnUserIdsAvailable;
            promocodeManager.PromocodeRedeemedInfoAvailable -= OnPromocodeRedeemedInfoAvailable;
            PromocodeProvider.Instance.RedeemSucceeded -= OnRedeemSucceeded;
            PromocodeProvider.Instance.PromocodeQueryFailed -= OnPromocodeQueryFailed;
            PromocodeProvider.Instance.RedeemFailed -= OnRedeemFailed;
        }

        private void SetPromocode()
        {
            lbPromocode.text = promocodeManager.Promocode;
        }

        private void ShowRedeemWidget()
        {
            wdtRedeemCode.gameObject.SetActive(true);
            tweenPositionShareCode.from = tweenPositionShareCodeFrom;
            tweenPositionShareCode.to = tweenPositionShareCodeTo;
            tweenAlphRedeemCode.from = 0.0f;
            tweenAlphRedeemCode.to = 1.0f;

            tweenPositionShareCode.PlayForward();
            tweenAlphRedeemCode.PlayForward();
        }

        private void HideRedeemWidget()
        {
            tweenPositionShareCode.from = tweenPositionShareCodeTo;
            tweenPositionShareCode.to = tweenPositionShareCodeFrom;
            // The share section waits 1.5 seconds before sliding back, while the alpha tween
            // starts at once.
            tweenPositionShareCode.delay = 1.5f;
            tweenAlphRedeemCode.from = 1.0f;
            tweenAlphRedeemCode.to = 0.0f;

            // Both tweens have already played forward once, so they are reset to their new from
            // values before playing again.
            tweenPositionShareCode.ResetToBeginning();
            tweenAlphRedeemCode.ResetToBeginning();
            tweenPositionShareCode.PlayForward();
            tweenAlphRedeemCode.PlayForward();
        }

        private void DisableShareButton()
        {
            wdtShareBtn.alpha = 0.5882353f; // 150 / 255
            wdtShareBtn.GetComponent<BoxCollider>().enabled = false;
        }

        private void EnableShareButton()
        {
            wdtShareBtn.alpha = 1f;
            wdtShareBtn.GetComponent<BoxCollider>().enabled = true;
        }

        private void SetShareCodeText(uint redeemGoldReward, uint shareGoldReward, string promocode)
        {
            Debug.Log(Localization.Get(LocalizationKeys.SHARE_GOLD_TEXT_KEY));
            // The format arguments are the code as {0}, the redeem reward as {1} and the share
            // reward as {2}, so the localized text must use those indexes.
            lbShareCodeInstruction.text = string.Format(Localization.Get(LocalizationKeys.SHARE_GOLD_TEXT_KEY), promocode, redeemGoldReward, shareGoldReward);
        }

        /// <summary>
        /// Runs until StopLoading. From an empty label it shows ".", ".." and "..." half a second
        /// apart, then clears the label and starts over.
        /// </summary>
        private IEnumerator ShowPromocodeLoading()
        {
            while (true)
            {
                lbPromocode.text += ".";
                yield return new WaitForSeconds(0.5f);

                if (lbPromocode.text.Length >= 3)
                {
                    lbPromocode.text = string.Empty;
                }
            }
        }

        void OnBtnRedeemCodePress()
        {
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            Handheld.StartActivityIndicator();
            // The typed code is sent as the label's text, along with the user IDs from
            // PromocodeManager; the result arrives through RedeemSucceeded or RedeemFailed.
            PromocodeProvider.Instance.Redeem(promocodeManager.GetUserIds(), lbRedeemCode.text);
        }

        void OnBtnSharePress()
        {
            // SHARE_CODE_TEXT is passed as a localization key, and the "[Promocode]" and
            // "[Reward]" tokens in the result are then replaced, with the redeem reward used for
            // "[Reward]".
            StringBuilder stringBuilder = new StringBuilder(Localization.Get(SHARE_CODE_TEXT));
            stringBuilder.Replace("[Promocode]", promocodeManager.Promocode);
            stringBuilder.Replace("[Reward]", promocodeManager.RedeemGoldReward.ToString());
            Cynora.Social.SocialNativeBridge.SharePost(stringBuilder.ToString());
        }

        private void OnPromocodeQueryFailed(List<string> userIds, string errorMessage)
        {
            // Shows the localized error with a single upper-case "Ok" button, then ends the dots
            // and the activity indicator.
            UnityPersistentSingleton<Cynora.GUI.AlertView.AlertView>.Instance.Init(Localization.Get(errorMessage), null, Localization.Get("Ok").ToUpper());
            StopLoading();
        }

        private void OnRedeemSucceeded(List<string> userIds, Hashtable data)
        {
            // A successful redeem fades the redeem field out and ends any loading animation.
            HideRedeemWidget();
            StopLoading();
        }

        private void OnRedeemFailed(List<string> userIds, string errorMessage)
        {
            UnityPersistentSingleton<Cynora.GUI.AlertView.AlertView>.Instance.Init(Localization.Get(errorMessage), null, Localization.Get("Ok").ToUpper());
            Handheld.StopActivityIndicator();
        }

        private void StopLoading()
        {
            // StopAllCoroutines also ends ShowPromocodeLoading, which has no exit of its own.
            StopAllCoroutines();
            Handheld.StopActivityIndicator();
        }

        private void OnPromocodeAvailable(PromocodeManager promocodeManager)
        {
            SetPromocode();
            StopLoading();
            // Uses the manager passed with the event to rebuild the code label, the instruction
            // text and the share button once the code is known.
            SetShareCodeText(promocodeManager.RedeemGoldReward, promocodeManager.ShareGoldReward, promocodeManager.Promocode);
            EnableShareButton();
        }

        private void OnUserIdsAvailable(PromocodeManager promocodeManager)
        {
            EnableShareButton();
        }

        private void OnPromocodeRedeemedInfoAvailable(PromocodeManager promocodeManager)
        {
            // Mirrors the check in OnEnable: the redeem field slides in only if the player has not
            // yet redeemed a code.
            if (!promocodeManager.IsPromocodeRedeemed)
            {
                ShowRedeemWidget();
            }
        }

        void OnDisable()
        {
            StopLoading();
            DeregisterForCallbacks();
        }

        /// <summary>
        /// Reads an integer counter from the persistent store, saves it incremented and returns the
        /// old value as text. With 4 stored it returns "4" and stores 5; with nothing stored it
        /// returns "0" and stores 1.
        /// </summary>
        private string GetUserID()
        {
            IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();
            string key = "Promocode.FakeId";

            string returnValue = persistentStore.GetInt(key, 0).ToString();
            persistentStore.SetInt(key, persistentStore.GetInt(key, 0) + 1);
            Debug.Log(returnValue);
            return returnValue;
        }
    }
}
