/*
 * Keeps supplies keyed by height and hands them out from the highest down, detaching each one and
 * hiding the stack once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cynora.ProjectZ
{
    /// <summary>
    // Supply stock represents set of supplies placed on some place like locker in 
    // or something like that
    /// </summary>
    public class SupplyStackController : MonoBehaviour
    {
        public SupplyController[] supplies;

        private Dictionary<int, SupplyController> suppliesDictionary = new Dictionary<int, SupplyController>();
        /// <summary>
        /// Holds -1 while no supply is registered, and otherwise the largest key still stored.
        /// </summary>
        private int currentTop = -1;

        void Awake()
        {
            foreach (SupplyController supply in supplies)
            {
                RegisterSupply(supply);
            }
        }

        public int SuppliesLeft
        {
            get
            {
                return suppliesDictionary.Count;
            }
        }

        private void RegisterSupply(SupplyController supply)
        {
            // Supplies with the same height overwrite each other, so only the last one registered
            // is counted or popped.
            suppliesDictionary[supply.height] = supply;

            if (supply.height > currentTop)
                currentTop = supply.height;
        }

        public SupplyController PopNextSupply()
        {
            // With nothing left, currentTop is -1 and this lookup throws KeyNotFoundException.
            var supply = suppliesDictionary[currentTop];

            suppliesDictionary.Remove(currentTop);

            supply.transform.parent = null;

            if(SuppliesLeft == 0)
                gameObject.SetActive(false);

            // The top is found again by scanning the keys; e.g. popping 5 from heights {0, 2, 5}
            // leaves 2 as the new top, even though heights need not be contiguous.
            currentTop = -1;

            foreach (var i in suppliesDictionary)
            {
                if (i.Key > currentTop)
                    currentTop = i.Key;
            }

            return supply;
        }
    }
}
