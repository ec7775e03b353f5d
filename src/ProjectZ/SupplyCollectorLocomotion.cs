/*
 * Turns a desired speed and heading angle from the collector's locomotion controller into Animator
 * parameters, choosing damp times from the current base-layer locomotion state.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class SupplyCollectorLocomotion
    {

        private static readonly int SPEED_PARAM = Animator.StringToHash("Speed");
        private static readonly int ANGULAR_SPEED_PARAM = Animator.StringToHash("AngularSpeed");
        private static readonly int DIRECTION_PARAM = Animator.StringToHash("Direction");

        private static readonly int LOCOMOTION_IDLE = Animator.StringToHash("Locomotion.Idle");
        private static readonly int LOCOMOTION_MOVE_WITHOUT_SUPPLY = Animator.StringToHash("Locomotion.Move Without Supply");
        private static readonly int LOCOMOTION_MOVE_WITH_SUPPLY = Animator.StringToHash("Locomotion.Move With Supply");
        private static readonly int LOCOMOTION_TURN_ON_SPOT_WITHOUT_SUPPLY = Animator.StringToHash("Locomotion.Turn On Spot Without Supply");
        private static readonly int LOCOMOTION_TURN_ON_SPOT_WITH_SUPPLY = Animator.StringToHash("Locomotion.Turn On Spot With Supply");

        private Animator animator;
        private float previousAngularSpeed;
        
        public float speedDampTime = 0.1f;
        public float angularSpeedDampTime = 0.25f;
        public float directionResponseTime = 0.2f;
        
        public SupplyCollectorLocomotion(Animator animator) {
            this.animator = animator;
        }
        
        /// <summary>
        /// Speed is set at once while idling and damped by speedDampTime otherwise; angular speed
        /// is damped only while running or in a transition. Example: a direction of 30 degrees with
        /// response 0.2 gives 150, and blending from a previous 0 at 0.3 gives 45, which becomes
        /// the new previous value.
        /// </summary>
        public void Update(float speed, float direction) 
        {
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            var inTransition = animator.IsInTransition(0);

            var isIdling = stateInfo.fullPathHash == LOCOMOTION_IDLE;
            var isTurning = stateInfo.fullPathHash == LOCOMOTION_TURN_ON_SPOT_WITH_SUPPLY || stateInfo.fullPathHash == LOCOMOTION_TURN_ON_SPOT_WITHOUT_SUPPLY;
            var isRunning = stateInfo.fullPathHash == LOCOMOTION_MOVE_WITHOUT_SUPPLY || stateInfo.fullPathHash == LOCOMOTION_MOVE_WITH_SUPPLY;

            var speedDampTime = isIdling ? 0 : this.speedDampTime;
            var angularSpeedDampTime = (isRunning || inTransition) ? this.angularSpeedDampTime : 0;
            
            // While turning on the spot, a damp time of 1000000 seconds keeps Direction
            // practically at its current value; otherwise Direction is set immediately.
            float directionDampTime = isTurning ? 1000000 : 0;
            
            var angularSpeed = direction / directionResponseTime;
            
            animator.SetFloat(SPEED_PARAM, speed, speedDampTime, Time.deltaTime);
            
            angularSpeed = Mathf.Lerp(previousAngularSpeed, angularSpeed, 0.3f);
            previousAngularSpeed = angularSpeed;
            
            animator.SetFloat(ANGULAR_SPEED_PARAM, angularSpeed, angularSpeedDampTime, Time.deltaTime);
            animator.SetFloat(DIRECTION_PARAM, direction, directionDampTime, Time.deltaTime);
        }
    }
}
