/*
 * Chooses which of the two promo code panels to show: the code widget when PromocodeManager
 * already has a user ID, otherwise the login widget. OnDisable hides both, so each enable starts
 * with both hidden and shows exactly one. Dismissing just deactivates this object.
 */
using UnityEngine;
using Cynora.Behaviours;

namespace Cynora.ProjectZ
{
    public class UIPromocodeScreenBaseController : MonoBehaviour
    {
        public UIWidget wdtLogin;
        public UIWidget wdtPromocode;

        void OnEnable()
        {
            if (UnityPersistentSingleton<PromocodeManager>.Instance.IsUserIdAvailable)
            {
                wdtPromocode.gameObject.SetActive(true);
            }
            else
            {
                wdtLogin.gameObject.SetActive(true);
            }
        }

        void OnBtnDismissPress()
        {
            gameObject.SetActive(false);
        }

        void OnDisable()
        {
            wdtLogin.gameObject.SetActive(false);
            wdtPromocode.gameObject.SetActive(false);
        }
    }
}
