/*
 * Login panel shown before the promo code widget. On enable it subscribes to two login-success
 * messages, fixes the network to GPlus and shows only the Google+ button. It also puts "Google+"
 * into the "[Network]" placeholder of the localized instruction. Pressing the button asks
 * SocialManager to log in; on "SocialGamingNetworkLogInSucceeded" the panel hides itself and shows
 * wdtPromocode. OnDisable removes both listeners, so each enable adds exactly one pair.
 */
using UnityEngine;
using Cynora.Social;
using Cynora.Behaviours;
using System.Text;
using Messages;
using Cynora.GUI.nGUI;

namespace Cynora.ProjectZ
{
    public class UILogInWidgetController : MonoBehaviour
    {
        public UIWidget wdtPromocode;
        public UIWidget wdtFacebookBtn;
        public UIWidget wdtGooglePlusBtn;
        public UITexture txrGoldIcon;
        public Texture goldIcon;
        public UILabel lbLogInInst;

        private SocialNetworkType socialNetworkType;

        void OnEnable()
        {
            Messenger.AddListener<SocialNetworkLoginEventArgs>("SocialNetworkLogInSucceeded", OnLogInSucceeded);

            Messenger.AddListener<UnityEngine.SocialPlatforms.ISocialPlatform>("SocialGamingNetworkLogInSucceeded", OnLogInSucceeded);

            StringBuilder stringBuilder = new StringBuilder(Localization.Get(LocalizationKeys.LOGIN_WITH_NETWORK_KEY));
            socialNetworkType = SocialNetworkType.GPlus;
            wdtGooglePlusBtn.gameObject.SetActive(true);
            wdtFacebookBtn.gameObject.SetActive(false);
            lbLogInInst.text = stringBuilder.Replace("[Network]", "Google+").ToString();

            txrGoldIcon.mainTexture = goldIcon;
        }

        void OnBtnLogInPress()
        {
            UnityPersistentSingleton<SocialManager>.Instance.LogIn(socialNetworkType);
        }

        /// <summary>
        /// Receives "SocialNetworkLogInSucceeded" and has no effect; only the other overload
        /// switches panels.
        /// </summary>
        void OnLogInSucceeded(SocialNetworkLoginEventArgs e)
        {
        }

        void OnLogInSucceeded(UnityEngine.SocialPlatforms.ISocialPlatform platform)
        {
            // Hiding this object runs OnDisable, which removes both listeners before the promo
            // code widget is shown.
            gameObject.SetActive(false);
            wdtPromocode.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<SocialNetworkLoginEventArgs>("SocialNetworkLogInSucceeded", OnLogInSucceeded);
            Messenger.RemoveListener<UnityEngine.SocialPlatforms.ISocialPlatform>("SocialGamingNetworkLogInSucceeded", OnLogInSucceeded);
        }
    }
}
