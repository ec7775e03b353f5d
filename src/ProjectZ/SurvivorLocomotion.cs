/*
 * Drives the survivor's Animator in the same way as the supply collector's locomotion: speed and
 * heading from the locomotion controller become damped Speed, AngularSpeed and Direction values.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class SurvivorLocomotion
    {
        private static readonly int SPEED_PARAM = Animator.StringToHash("Speed");
        private static readonly int ANGULAR_SPEED_PARAM = Animator.StringToHash("AngularSpeed");
        private static readonly int DIRECTION_PARAM = Animator.StringToHash("Direction");
        
        private static readonly int LOCOMOTION_IDLE = Animator.StringToHash("Locomotion.Idle");
        private static readonly int LOCOMOTION_MOVE = Animator.StringToHash("Locomotion.Move");
        private static readonly int LOCOMOTION_WALK = Animator.StringToHash("Locomotion.Walk");
        
        private Animator animator;
        private float previousAngularSpeed;
        
        public float speedDampTime = 0.1f;
        public float angularSpeedDampTime = 0.25f;
        public float directionResponseTime = 0.2f;
        
        public SurvivorLocomotion(Animator animator) {
            this.animator = animator;
        }

        /// <summary>
        /// Speed is set at once while idling; angular speed is damped only while moving or in a
        /// transition, and each call blends it 30 percent toward the new value. Example: a previous
        /// value of 100 and a new value of 200 give 130.
        /// </summary>
        public void Update(float speed, float direction) 
        {
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            var inTransition = animator.IsInTransition(0);
            
            var isIdling = stateInfo.fullPathHash == LOCOMOTION_IDLE;
            var isRunning = stateInfo.fullPathHash == LOCOMOTION_MOVE || stateInfo.fullPathHash == LOCOMOTION_WALK;

            var speedDampTime = isIdling ? 0 : this.speedDampTime;
            var angularSpeedDampTime = (isRunning || inTransition) ? this.angularSpeedDampTime : 0;
            
            // During any transition, a damp time of 1000000 seconds keeps Direction practically
            // unchanged; outside transitions Direction is set immediately.
            float directionDampTime = inTransition ? 1000000 : 0;
            
            var angularSpeed = direction / directionResponseTime;
            
            animator.SetFloat(SPEED_PARAM, speed, speedDampTime, Time.deltaTime);
            
            angularSpeed = Mathf.Lerp(previousAngularSpeed, angularSpeed, 0.3f);
            previousAngularSpeed = angularSpeed;
            
            animator.SetFloat(ANGULAR_SPEED_PARAM, angularSpeed, angularSpeedDampTime, Time.deltaTime);
            animator.SetFloat(DIRECTION_PARAM, direction, directionDampTime, Time.deltaTime);
        }
    }
}
