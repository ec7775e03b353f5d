/*
 * Drives one zombie placed by ZombiePoolManager. On its first frame it heads for the nearest
 * targetable object through its locomotion controller. A target it reached is hit once every
 * attackInterval seconds while both live. A hit lowers its health and is announced as
 * "OnZombieHit" from the hit part; at zero health it stops for good and announces "ZombieDead".
 * Bullet time and kill cam scale its movement the way AbstractHumanController scales a human's
 * animator: each change is applied once and undone by the same factor. The game's pause holds it.
 */
using System.Collections;
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ {
	[RequireComponent(typeof(ZombieLegacyLocomotionController))]
	public class ZombieLegacyController : MonoBehaviour {
		public float health = 100f;
		public float attackInterval = 1f;

		private ZombieLegacyLocomotionController locomotionController;
		private ZombieLegacyAnimationSystem animationSystem;
		private GameObject attackTarget;
		private bool dead;
		private bool paused;
		private bool bulletTimeApplied;

		/// <summary>
		/// Set by ZombiePoolManager when it places the zombie.
		/// </summary>
		public ZombieType ZombieType { get; set; }

		/// <summary>
		/// Turns false only once the killing hit has been announced, so that hit still reaches the
		/// HUD as a hit on a living zombie.
		/// </summary>
		public bool Alive {
			get { return !dead; }
		}

		private void Awake() {
			locomotionController = GetComponent<ZombieLegacyLocomotionController>();
			animationSystem = GetComponent<ZombieLegacyAnimationSystem>();

			Messenger.AddListener<KillCamOptions>( "KillCamStart", OnKillCamStart );
			Messenger.AddListener<KillCamOptions>( "KillCamEnd", OnKillCamEnd );
			Messenger.AddListener<BulletTimeConfig>( "BulletTimeEnabled", OnBulletTimeEnabled );
			Messenger.AddListener<BulletTimeConfig>( "BulletTimeDisabled", OnBulletTimeDisabled );
			Messenger.AddListener( "GamePaused", Pause );
			Messenger.AddListener( "GameResumed", Resume );
		}

		private void Start() {
			Transform nearest = null;
			foreach( MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>() ) {
				IZombieTargetable targetable = behaviour as IZombieTargetable;
				if( targetable == null || !targetable.Targetable ) {
					continue;
				}

				Transform candidate = targetable.TargetObject.transform;
				if( nearest == null || Vector3.Distance( transform.position, candidate.position ) < Vector3.Distance( transform.position, nearest.position ) ) {
					nearest = candidate;
				}
			}

			if( nearest != null ) {
				locomotionController.Target = nearest;
			}
		}

		/// <summary>
		/// The health of an overridden zombie info of the mission's series wins when the info is for
		/// this zombie's type and its mission range holds the mission's number.
		/// </summary>
		public void SetMission( Mission mission ) {
			foreach( OverriddenZombieInfo info in mission.Series.OverriddenZombieInfos ) {
				if( info.ZombieType == ZombieType && info.MissionRange.IsInRange( (int) mission.Number ) ) {
					health = info.Health;
				}
			}
		}

		/// <summary>
		/// Only the first target reached is attacked; the zombie stops where it is.
		/// </summary>
		public void ReachedTarget( GameObject target, bool lastPatientZero ) {
			if( dead || attackTarget != null ) {
				return;
			}

			attackTarget = target;
			locomotionController.Stop();
			animationSystem.Play( ZombieAnimationState.Attack );
			StartCoroutine( Attack( target.GetComponent<AbstractHumanController>() ) );
		}

		private IEnumerator Attack( AbstractHumanController human ) {
			while( true ) {
				yield return new WaitForSeconds( attackInterval );
				if( dead || human == null || !human.Alive ) {
					yield break;
				}

				// A paused zombie lands no blows.
				if( !paused ) {
					human.Hit( gameObject );
				}
			}
		}

		public void Pause() {
			paused = true;
			locomotionController.Pause();
		}

		/// <summary>
		/// A dead zombie, or one stopped at its target, stays where it is.
		/// </summary>
		public void Resume() {
			paused = false;
			if( !dead && attackTarget == null ) {
				locomotionController.Resume();
			}
		}

		public void Hit( ZombieHitInfo hitInfo ) {
			if( dead ) {
				return;
			}

			health = Mathf.Max( health - hitInfo.damage, 0f );
			Transform part = hitInfo.damagedPartRigidbody.transform;
			Messenger.Broadcast<Transform, float, ZombiePart>( "OnZombieHit", part, health, hitInfo.damagedPart );

			if( health == 0f ) {
				Die( hitInfo.damagedPart );
			}
		}

		private void Die( ZombiePart part ) {
			dead = true;
			StopAllCoroutines();
			// Disabling the locomotion controller switches its agent off.
			locomotionController.enabled = false;
			animationSystem.Play( ZombieAnimationState.Dead );

			Messenger.Broadcast<GameObject, ZombieType, ZombiePart>( "ZombieDead", gameObject, ZombieType, part );
		}

		private void OnKillCamStart( KillCamOptions options ) {
			// Bullet time is removed first so that the two slow-downs don't stack.
			BulletTimeManager bulletTimeManager = UnityPersistentSingleton<PowerupsManager>.Instance.BulletTimeManager;
			if( bulletTimeManager.IsBulletTimeEnabled ) {
				OnBulletTimeDisabled( bulletTimeManager.BulletTimeConfig );
			}

			locomotionController.speedMultiplier *= options.slowDownFactor;
		}

		private void OnKillCamEnd( KillCamOptions options ) {
			locomotionController.speedMultiplier /= options.slowDownFactor;
		}

		private void OnBulletTimeEnabled( BulletTimeConfig config ) {
			if( bulletTimeApplied ) {
				return;
			}

			bulletTimeApplied = true;
			locomotionController.speedMultiplier *= config.SpeedFactor;
		}

		private void OnBulletTimeDisabled( BulletTimeConfig config ) {
			if( !bulletTimeApplied ) {
				return;
			}

			bulletTimeApplied = false;
			locomotionController.speedMultiplier /= config.SpeedFactor;
		}

		private void OnDestroy() {
			Messenger.RemoveListener<KillCamOptions>( "KillCamStart", OnKillCamStart );
			Messenger.RemoveListener<KillCamOptions>( "KillCamEnd", OnKillCamEnd );
			Messenger.RemoveListener<BulletTimeConfig>( "BulletTimeEnabled", OnBulletTimeEnabled );
			Messenger.RemoveListener<BulletTimeConfig>( "BulletTimeDisabled", OnBulletTimeDisabled );
			Messenger.RemoveListener( "GamePaused", Pause );
			Messenger.RemoveListener( "GameResumed", Resume );
		}
	}
}
