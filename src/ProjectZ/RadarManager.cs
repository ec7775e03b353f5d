/*
 * Runs the radar power-up: activating it uses one unit from the inventory.
 */
namespace Cynora.ProjectZ {
	public class RadarManager {
		public void ActivateRadar() {
			PowerupsInventory.Instance.Remove( PowerupType.Radar, 1 );
		}
	}
}
