/*
 * Parks unloaded supplies on a fixed set of slots in round-robin order, and switches its own
 * object off when a started mission's markerParent entry doesn't equal its parent's name.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{

    public class SupplyCarController : MonoBehaviour
    {
        public GameObject[] supplyUnloadSlots;

        private int lastUsedSlot = -1;


        void Start()
        {
            Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
        }

        public void UnloadSupply(GameObject supply)
        {
            var slot = GetNextSlot();
            var supplyTransform = supply.transform;

            // Reparenting and then zeroing the local pose snaps the supply onto the slot's origin
            // and orientation.
            supplyTransform.parent = slot.transform;
            supplyTransform.localPosition = Vector3.zero;
            supplyTransform.localRotation = Quaternion.identity;
        }

        private GameObject GetNextSlot()
        {
            // The slot index wraps, so with 3 slots the calls use 0, 1, 2, 0, and so on; an empty
            // array makes the modulo throw DivideByZeroException.
            lastUsedSlot = (lastUsedSlot + 1) % supplyUnloadSlots.Length;

            return supplyUnloadSlots[lastUsedSlot];
        }

        private void OnMissionStart(Mission mission)
        {
            if(!CheckIfNeededForMission(mission))
            { 
                    gameObject.SetActive(false);
            }
        }

        private bool CheckIfNeededForMission(Mission mission)
        {
            var markerParentName = mission.MissionSpecifics["markerParent"] as string;

            // Exact, case-sensitive name match; a missing parent or a non-string entry leaves
            // nothing to match.
            return transform.parent.name.Equals(markerParentName);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener<Mission>("MissionStarted", OnMissionStart);
        }
    }
}
