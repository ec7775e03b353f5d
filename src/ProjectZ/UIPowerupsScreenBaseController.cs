/*
 * The power-ups store screen. ShowPowerupIAP opens it on one pack, or on none when null.
 */
using UnityEngine;
using Cynora.GUI.nGUI;
using Cynora.ProjectZ.IAP;

namespace Cynora.ProjectZ {
	public class UIPowerupsScreenBaseController : MonoBehaviour {
		public PowerupsPack SelectedPack { get; private set; }

		public void ShowPowerupIAP(PowerupsPack powerupsPack) {
			SelectedPack = powerupsPack;
			UIWindow.Show(gameObject);
		}
	}
}
