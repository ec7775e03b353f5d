/*
 * Hides the HUD pause button while the archer is zoomed in and shows it again when zoom ends, but
 * only once the tutorial has left NOT_STARTED. A "KillCamEnd" message hides it whatever the zoom
 * or tutorial state.
 */
using UnityEngine;
using Cynora.GUI.nGUI;
using Cynora.Behaviours;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenPauseButtonController : MonoBehaviour
    {
        void Start()
        {
            Messenger.AddListener<bool>("ArcherZoomStateChanged", OnArcherZoomStateChange);
            Messenger.AddListener<KillCamOptions>("KillCamEnd", OnKillCamEnd);
        }

        private void OnArcherZoomStateChange(bool zoom)
        {
            if (TutorialManager.Instance.CurrentTutorialState != TutorialManager.TutorialState.NOT_STARTED)
                gameObject.SetActive(!zoom);
        }

        private void OnKillCamEnd(KillCamOptions options)
        {
            gameObject.SetActive(false);
        }
    }
}
