/*
 * How bullet time slows the game: the factor applied to speeds and how many seconds it lasts.
 */
namespace Cynora.ProjectZ {
	public class BulletTimeConfig {
		public BulletTimeConfig( float speedFactor, float duration ) {
			SpeedFactor = speedFactor;
			Duration = duration;
		}

		public float SpeedFactor { get; private set; }

		public float Duration { get; private set; }
	}
}
