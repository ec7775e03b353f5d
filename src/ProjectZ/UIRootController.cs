/*
 * The root of the UI: holds the screens' panels, so one screen can open another.
 */
using UnityEngine;
using Cynora.Behaviours;

namespace Cynora.ProjectZ {
	public class UIRootController : UnityPersistentSingleton<UIRootController> {
		public GameObject panIAPPopUpScreen;
		public GameObject panIAPScreen;
		public GameObject panPowerupsScreen;
		public GameObject panPromocodeScreen;
		public GameObject panUpgradeScreen;
	}
}
