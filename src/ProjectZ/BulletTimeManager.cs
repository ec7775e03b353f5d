/*
 * Runs the bullet-time power-up. Activating it uses one unit from the inventory, broadcasts
 * "BulletTimeEnabled" with its config and, once the config's duration has passed, broadcasts
 * "BulletTimeDisabled". It cannot be activated again while it is on, or without a unit.
 */
using System.Collections;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class BulletTimeManager {
		private const float DEFAULT_SPEED_FACTOR = 0.5f;
		private const float DEFAULT_DURATION = 10f;

		/// <summary>
		/// Runs the timer that ends bullet time.
		/// </summary>
		private MonoBehaviour owner;

		public BulletTimeManager( MonoBehaviour owner ) {
			this.owner = owner;
			BulletTimeConfig = new BulletTimeConfig( DEFAULT_SPEED_FACTOR, DEFAULT_DURATION );
		}

		public bool IsBulletTimeEnabled { get; private set; }

		public BulletTimeConfig BulletTimeConfig { get; private set; }

		public void ActivateBulletTime() {
			if( IsBulletTimeEnabled || !PowerupsInventory.Instance.Remove( PowerupType.BulletTime, 1 ) ) {
				return;
			}

			IsBulletTimeEnabled = true;
			Messenger.Broadcast<BulletTimeConfig>( "BulletTimeEnabled", BulletTimeConfig );
			owner.StartCoroutine( DisableAfter( BulletTimeConfig.Duration ) );
		}

		private IEnumerator DisableAfter( float duration ) {
			yield return new WaitForSeconds( duration );
			IsBulletTimeEnabled = false;
			Messenger.Broadcast<BulletTimeConfig>( "BulletTimeDisabled", BulletTimeConfig );
		}
	}
}
