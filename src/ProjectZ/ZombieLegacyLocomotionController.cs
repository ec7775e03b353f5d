/*
 * Drives a zombie toward its target on the NavMesh. Setting Target enables the agent and starts a
 * coroutine that re-aims the destination every frame. Update turns the agent's desired velocity
 * into speed and heading for ZombieLegacyLocomotion, and LateUpdate overrides the agent's velocity
 * so the zombie moves, at its set speed, only while the animation is in the move state. Pause and
 * Resume switch the agent and the re-aiming together, and the arrow-hit methods move the zombie
 * forward for a trial run and then put it back.
 */
using UnityEngine;
using System.Collections;
using Cynora.Behaviours;

namespace Cynora.ProjectZ
{
    [RequireComponent(typeof(UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof(ZombieLegacyAnimationSystem))]
    public class ZombieLegacyLocomotionController : MonoBehaviour
    {
        protected Transform target;

        protected NavMeshAgent agent;
        protected ZombieLegacyAnimationSystem animationSystem;

        protected ZombieLegacyLocomotion locomotion;

        private Transform myTransform;

        /// <summary>
        /// Set by Pause and cleared by Resume; while true, locomotion, re-aiming and the LateUpdate
        /// velocity override are all skipped.
        /// </summary>
        public bool zombiesPaused;
        public float stoppingDistance = 1.0f;
        /// <summary>
        /// Movement speed in the move state; the speed actually applied is speed times
        /// speedMultiplier.
        /// </summary>
        public float speed;
        public float speedMultiplier = 1f;

        /// <summary>
        /// Position and facing saved by BeginArrowHitSim; EndArrowHitSim restores only the
        /// position.
        /// </summary>
        private Vector3 hitSimStartPosition;
        private Vector3 hitSimHeading;

        void OnEnable() 
        {
            agent = GetComponent<NavMeshAgent>();
            
            animationSystem = GetComponent<ZombieLegacyAnimationSystem> ();
            if (locomotion == null)
            {
                locomotion = new ZombieLegacyLocomotion (animationSystem);
            }

            myTransform = GetComponent<Transform>();
        }


        public Transform Target {
            set
            {
                target = value;

                agent.enabled = true;

                StopCoroutine("UpdateDestination");
                StartCoroutine(UpdateDestination());
            }
            get
            {
                return target;
            }
        }

        public void Pause() {
            agent.Stop();
            agent.enabled = false;

            zombiesPaused = true;
            StopCoroutine("UpdateDestination");
        }

        public void Resume() {
            agent.enabled = true;

            zombiesPaused = false;
            StartCoroutine(UpdateDestination());
        }

        /// <summary>
        /// Unlike Pause, this leaves the agent enabled and zombiesPaused unchanged, and it stops
        /// every coroutine on this component.
        /// </summary>
        public void Stop() {
            StopAllCoroutines(); 
            agent.Stop();
        }

        /// <summary>
        /// Trial run: this saves the position and heading, each step then moves straight along the
        /// saved heading only while the animation is in the move state, and EndArrowHitSim returns
        /// to the saved position. Example: speed 2, multiplier 1.5 and a 0.1 step move 0.3.
        /// </summary>
        public void BeginArrowHitSim()
        {
            hitSimStartPosition = myTransform.position;
            hitSimHeading = myTransform.forward;
        }

        public void StepArrowHitSim(float timeStep)
        {
            if (animationSystem.CurrentState == ZombieAnimationState.LocomotionMove)
            {
                var currentSpeed = speed * speedMultiplier;
                transform.position += hitSimHeading * currentSpeed * timeStep;
            }
        }

        public void EndArrowHitSim()
        {
            transform.position = hitSimStartPosition;
        }

        
        void Update() 
        {
            // Locomotion runs only while the agent is enabled, so a paused or disabled zombie
            // skips it.
            if (agent.enabled)
                UpdateLocomotion();
        }

        void LateUpdate()
        {
            if (zombiesPaused)
                return;

            // In the move state and outside a transition, the agent moves along its desired
            // direction at speed times speedMultiplier (for example, 2 times 1.5 gives 3); in
            // every other state the agent is held still.
            if (animationSystem.CurrentState == ZombieAnimationState.LocomotionMove && !animationSystem.InTransition)
            {
                var currentSpeed = speed * speedMultiplier;
                agent.velocity = agent.desiredVelocity.normalized * currentSpeed;
            }
            else
            {
                agent.velocity = Vector3.zero;
            }
        }

        void UpdateLocomotion() 
        {
            if (!target)
                return;
            if (zombiesPaused)
                return;

            // This uses the component's own stoppingDistance, while AgentDone compares against the
            // agent's stoppingDistance.
            if (Vector3.Distance(myTransform.position, target.position) <= stoppingDistance)
                agent.Stop();

            if (AgentDone()) {
                locomotion.Update (0, 0);
            } 
            else {
                    // Signed heading in degrees from the body's forward axis, positive to the
                    // right; local (1, 0, 1) gives 45.
                    Vector3 localDesiredVelocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
                    float angle = Mathf.Atan2(localDesiredVelocity.x, localDesiredVelocity.z) * 180 / Mathf.PI;
                    float speed = agent.desiredVelocity.magnitude;

                    locomotion.Update(speed, angle);

            }
        }

       IEnumerator UpdateDestination() {
            while (true) {
                if (target && !zombiesPaused) {
                    // Cheesey hack to stop zombies from getting out of sync with the player when the target follows a path
                    agent.destination = target.position + target.forward * 0.5f;
                }

                // Re-aims every frame, so the destination follows a moving target closely.
                yield return null;
            }
        }
        
        bool AgentDone() {
            return !agent.pathPending && AgentStopping();
        }
        
        bool AgentStopping() {
            return agent.remainingDistance <= agent.stoppingDistance;
        }

        void OnDisable() {
            agent.enabled = false;
            StopAllCoroutines();
        }
    }
}
