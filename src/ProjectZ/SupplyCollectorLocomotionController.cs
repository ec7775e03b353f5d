/*
 * Moves the supply collector along a NavMesh path while its Animator supplies the actual motion.
 * The agent plans a path to the target, and a coroutine refreshes it every two to three seconds.
 * Each frame the desired velocity becomes a local angle and speed for SupplyCollectorLocomotion,
 * and OnAnimatorMove feeds root-motion velocity and rotation back to the agent and transform.
 * Pause disables the agent and stops refreshing, Resume re-enables both, and SetTarget restarts
 * the refresh loop for a new target.
 */
using UnityEngine;
using System.Collections;

namespace Cynora.ProjectZ
{
    [RequireComponent(typeof(UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof(Animator))]
    public class SupplyCollectorLocomotionController : MonoBehaviour
    {
        protected Transform target;

        protected NavMeshAgent agent;
        protected Animator animator;
        protected SupplyCollectorLocomotion locomotion;

        private Transform myTransform;
        /// <summary>
        /// Set by Pause and Stop and cleared by Resume; while true, Update skips locomotion and the
        /// refresh loop leaves the destination unchanged.
        /// </summary>
        public bool paused;
        public float stoppingDistance = 1.0f;

        void OnEnable() {
            agent = GetComponent<NavMeshAgent>();
            // Rotation comes from the animator's root rotation in OnAnimatorMove, so the agent
            // must not turn the body itself.
            agent.updateRotation = false;
            agent.enabled = true;

            animator = GetComponent<Animator> ();
            if (locomotion == null)
            {
                locomotion = new SupplyCollectorLocomotion (animator);
            }

            myTransform = GetComponent<Transform>();
        }
        
        public void SetTarget(Transform target) {
            this.target = target;
            agent.enabled = true;
            agent.Resume();

            // Stopping the loop first means only one refresh loop runs when the target changes.
            StopCoroutine("UpdateDestination");
            StartCoroutine("UpdateDestination");
        }

		public void Pause() {
            paused = true;
            agent.Stop();
            agent.enabled = false;

            StopCoroutine("UpdateDestination");
        }

		public void Resume() {
            paused = false;
            agent.enabled = true;
            
            StartCoroutine("UpdateDestination");
        }

        /// <summary>
        /// Unlike Pause, this keeps the agent enabled.
        /// </summary>
        public void Stop() {
            paused = true;
            StopCoroutine("UpdateDestination"); 
            agent.Stop();
        }
        
        void Update() 
        {
            if (paused)
                return;
            
            UpdateLocomotion();
        }

        /// <summary>
        /// Velocity is this frame's root-motion displacement divided by the frame time. Example:
        /// 0.05 moved in 0.02 s gives 2.5 units per second.
        /// </summary>
        void OnAnimatorMove() {
            Vector3 velocity = animator.deltaPosition / Time.deltaTime;
            agent.velocity = velocity;

            transform.rotation = animator.rootRotation;
        }
        
        void UpdateLocomotion() 
        {
            if (!target)
                return;
            
            // This uses the component's own stoppingDistance, while AgentDone compares against the
            // agent's stoppingDistance.
            if (Vector3.Distance(myTransform.position, target.position) <= stoppingDistance)
                agent.Stop();
            else
                agent.Resume();

            if (AgentDone()) {
                locomotion.Update (0, 0);
            } 
            else {
                // The desired velocity is brought into the body's local space, and Atan2(x, z)
                // gives the signed turn in degrees, 0 straight ahead and positive to the right.
                // Example: local (1, 0, 1) gives 45.
                Vector3 localDesiredVelocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
                float angle = Mathf.Atan2(localDesiredVelocity.x, localDesiredVelocity.z) * 180 / Mathf.PI;
                float speed = agent.desiredVelocity.magnitude;
                
                locomotion.Update(speed, angle);
            }
        }

        IEnumerator UpdateDestination() {
            while (true) {
                if (target && !paused) {
                    agent.destination = target.position;
                }

                // Waits between 2 and 3 seconds, randomised by Random.value.
                yield return new WaitForSeconds(2.0f + Random.value);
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
