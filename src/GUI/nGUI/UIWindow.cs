/*
 * Opens a UI window: a panel's GameObject, activated.
 */
using UnityEngine;

namespace Cynora.GUI.nGUI {
	public static class UIWindow {
		public static void Show(GameObject window) {
			window.SetActive(true);
		}
	}
}
