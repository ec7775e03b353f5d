/*
 * Moves the survivor along a NavMesh path toward a target while root motion from its Animator does
 * the actual moving. A coroutine refreshes the agent's destination every two to three seconds.
 * Each frame, unless paused, the desired velocity becomes a local heading angle and speed passed
 * to SurvivorLocomotion, and OnAnimatorMove writes the animation's velocity and rotation back to
 * the agent and transform. Pause and Resume switch the agent and the refresh loop together.
 */
using UnityEngine;
using System.Collections;

namespace Cynora.ProjectZ
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(UnityEngine.NavMeshAgent))] 
    public class SurvivorLocomotionController : MonoBehaviour 
    {
        protected Transform target;

        protected NavMeshAgent agent;
        protected Animator animator;
        protected SurvivorLocomotion locomotion;

        private Transform myTransform;
        public float stoppingDistance = 1.0f;

        /// <summary>
        /// Set by Pause and cleared by Resume; while true, no locomotion update runs and the
        /// destination is not refreshed.
        /// </summary>
        private bool paused;

        private const float MAX_ALERT_DISTANCE = 1000.0f;

        void OnEnable() 
        {
            agent = GetComponent<NavMeshAgent>();
            // The body's rotation comes from the animator in OnAnimatorMove, not from the agent.
            agent.updateRotation = false;
            
            animator = GetComponent<Animator> ();
            if (locomotion == null)
            {
                locomotion = new SurvivorLocomotion (animator);
            }
            
            myTransform = GetComponent<Transform>();
        }

        /// <summary>
        /// Stores the target and restarts destination refreshing; the first refresh runs
        /// immediately, before the first wait.
        /// </summary>
        public void SetTarget(Transform target) 
        {
            this.target = target;
            agent.Resume();
            
            StopCoroutine("UpdateDestination");
            StartCoroutine(UpdateDestination());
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

            StartCoroutine(UpdateDestination());
        }

        void Update() 
        {
            if (paused)
                return;
            
            UpdateLocomotion();
        }
        /// <summary>
        /// Agent velocity is the root-motion displacement per second (for example, 0.04 over 0.02 s
        /// gives 2), and the transform takes the animator's root rotation.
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

            // A path that is still being computed counts as not done, so those frames animate from
            // the agent's current desired velocity.
            if (AgentDone()) {
                locomotion.Update (0, 0);
            } 
            else {
                Vector3 localDesiredVelocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
                
                // Debug rays: blue for the velocity the agent wants, green for the velocity it
                // has.
                Debug.DrawRay(transform.position, agent.desiredVelocity, Color.blue);
                Debug.DrawRay(transform.position, agent.velocity, Color.green);
                
                // Signed heading in degrees from straight ahead, positive to the right; local (0,
                // 0, 1) gives 0 and (-1, 0, 0) gives -90.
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

                // Refreshes every 2 to 3 seconds.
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

        private Vector3 LookTowardsZombies() 
        {
            var dir = new Vector3();
            
            var zombies = GameObject.FindGameObjectsWithTag(Tags.Zombie);
            if (zombies.Length == 0)
                return Vector3.zero;
            
            float totalDist = 0;
            foreach (var zombie in zombies) {
                var dist = Vector3.Distance(zombie.transform.position, transform.position);
                if (dist < MAX_ALERT_DISTANCE)
                {
                    totalDist += Vector3.Distance(transform.position, zombie.transform.position);
                }
            }

            foreach (var zombie in zombies) {
                dir += zombie.GetComponent<NavMeshAgent>().velocity;
            }
            
            return dir.normalized;
        }
    }
}
