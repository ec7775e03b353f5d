/*
 * Keeps the HUD arrow label equal to the archer's remaining arrows. On "MissionStarted" it finds
 * the scene's ArcherController and shows its arrowsLeft. Every "ArrowReleased" message then
 * re-reads that same field, so the label never keeps a count of its own.
 */
using UnityEngine;
using Cynora.GUI.nGUI;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenArrowCountController : MonoBehaviour
    {
        public UILabel lbArrowCount;

        private ArcherController archerController;
        private int totalArrowCount;

        private void Start()
        {
            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
            Messenger.AddListener("ArrowReleased", OnArrowRelease);
        }

        private void SetArrowCount(string text)
        {
            lbArrowCount.text = text;
        }

        private void OnMissionStart(Mission mission)
        {
            // The controller is only looked up here, so arrow messages must not arrive before a
            // mission has started.
            archerController = FindObjectOfType(typeof(ArcherController)) as ArcherController;
            totalArrowCount = archerController.arrowsLeft;
            SetArrowCount(totalArrowCount.ToString());
        }

        private void OnArrowRelease()
        {
            SetArrowCount(archerController.arrowsLeft.ToString());
        }

        private void OnArrowPurchase(uint amount, uint goldSpent)
        {
            SetArrowCount(archerController.arrowsLeft.ToString());
        }
    }
}
