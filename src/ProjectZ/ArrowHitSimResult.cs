/*
 * Carries the outcome of a simulated arrow shot: whether it hits, the zombie and arrow involved,
 * the damage info and the hit time.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public struct ArrowHitSimResult {
		/// <summary>
		/// Chaining to this() initialises the struct so the constructor can assign through the
		/// auto-property setters.
		/// </summary>
		public ArrowHitSimResult( bool willHit, GameObject zombie, GameObject arrow, ZombieHitInfo damageInfo, float hitTime ) : this() {
			WillHit = willHit;
			Zombie = zombie;
			Arrow = arrow;
			DamageInfo = damageInfo;
			HitTime = hitTime;
		}
		
		public bool WillHit { get; private set; }
		public GameObject Zombie { get; private set; }
		public GameObject Arrow { get; private set; }
		public ZombieHitInfo DamageInfo { get; private set; }
		public float HitTime { get; private set; }
	}
}
