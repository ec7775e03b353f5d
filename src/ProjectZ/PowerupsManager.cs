/*
 * Holds the managers of the three power-ups for the whole game.
 */
using Cynora.Behaviours;

namespace Cynora.ProjectZ {
	public class PowerupsManager : UnityPersistentSingleton<PowerupsManager> {
		public BulletTimeManager BulletTimeManager { get; private set; }

		public FatalArrowManager FatalArrowManager { get; private set; }

		public RadarManager RadarManager { get; private set; }

		protected override void Awake() {
			base.Awake();
			BulletTimeManager = new BulletTimeManager( this );
			FatalArrowManager = new FatalArrowManager();
			RadarManager = new RadarManager();
		}
	}
}
