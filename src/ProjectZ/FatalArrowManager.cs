/*
 * Runs the fatal-arrow power-up: activating it uses one unit from the inventory.
 */
namespace Cynora.ProjectZ {
	public class FatalArrowManager {
		public void ActivateFatalArrow() {
			PowerupsInventory.Instance.Remove( PowerupType.FatalArrow, 1 );
		}
	}
}
