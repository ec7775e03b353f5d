/*
 * The in-app purchase screen; menu says which of its menus it shows.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class UIIAPScreenController : MonoBehaviour {
		public enum Menu {
			GoldMenu
		}

		public Menu menu;
	}
}
