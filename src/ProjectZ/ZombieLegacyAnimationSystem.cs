/*
 * Chooses a zombie's animation state. While the zombie is in a locomotion state, the speed given
 * by ZombieLegacyLocomotion picks move (above 0.1) or idle; Play switches to any other state, such
 * as attack or death, which locomotion input then leaves alone. Every change cross-fades for
 * crossFadeLength seconds, and InTransition is true until the fade ends.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ZombieLegacyAnimationSystem : MonoBehaviour {
		private const float MOVE_SPEED_THRESHOLD = 0.1f;

		public float crossFadeLength = 0.2f;

		private float transitionEndTime;

		public ZombieAnimationState CurrentState { get; private set; }

		public bool InTransition {
			get { return Time.time < transitionEndTime; }
		}

		public float Speed {
			set {
				if( CurrentState == ZombieAnimationState.None || CurrentState == ZombieAnimationState.LocomotionIdle || CurrentState == ZombieAnimationState.LocomotionMove ) {
					Play( value > MOVE_SPEED_THRESHOLD ? ZombieAnimationState.LocomotionMove : ZombieAnimationState.LocomotionIdle );
				}
			}
		}

		public float AngularSpeed { get; set; }

		public float Direction { get; set; }

		public void Play( ZombieAnimationState state ) {
			if( state == CurrentState ) {
				return;
			}

			CurrentState = state;
			transitionEndTime = Time.time + crossFadeLength;
		}
	}
}
