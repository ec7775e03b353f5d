/*
 * Shows remaining versus total zombies as "remaining/total". On "MissionStarted" the total comes
 * from the mission and the remaining count is reset to it. Each "ZombieDead" message lowers the
 * remaining count by one.
 */
using UnityEngine;
using Cynora.GUI.nGUI;

namespace Cynora.ProjectZ
{
    public class UIHUDScreenZombieCountController : MonoBehaviour
    {
        public UILabel lbZombieCountText;

        private uint currentZombieCount;
        private uint totalZombieCount;

        private void Start()
        {
            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
            Messenger.AddListener<GameObject, ZombieType, ZombiePart>("ZombieDead", OnZombieDeath);
        }

        private void SetZombieCountText(uint currentCount, uint totalCount)
        {
            lbZombieCountText.text = currentCount + "/" + totalCount;
        }

        private void OnMissionStart(Mission mission)
        {
            totalZombieCount = mission.ZombieCount;
            currentZombieCount = totalZombieCount;
            SetZombieCountText(currentZombieCount, totalZombieCount);
        }

        private void OnZombieDeath(GameObject zombie, ZombieType zombieType, ZombiePart damagedPart)
        {
            // Subtracting in long and clamping at 0 stops the unsigned count from wrapping. At 0
            // this gives Max(-1, 0) = 0 instead of uint.MaxValue, so a 10-zombie mission keeps
            // reading "0/10" after extra death messages.
            currentZombieCount = (uint)Mathf.Max((long)currentZombieCount - 1, 0);
            SetZombieCountText(currentZombieCount, totalZombieCount);
        }
    }
}
