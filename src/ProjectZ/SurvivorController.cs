/*
 * Runs a survivor who stays stuck for a while, stands up and walks to a tagged target. When the
 * quest starts it reads the stuck time from the mission data, finds the target, and starts a
 * coroutine that calls StandUp once the stuck stopwatch passes that time. Pause and Resume halt
 * and continue that stopwatch along with the animator and locomotion. Each frame it marks the
 * survivor as limping once the animator reaches the locomotion state, and reaching the target ends
 * the activity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cynora.Utils;

namespace Cynora.ProjectZ
{
    public class SurvivorController : AbstractHumanController 
    {
        private const float DEFAULT_STUCK_TIME = 10;

        private static int STUCK_TRIGGER = Animator.StringToHash("Stuck"); 
        private static int STANDUP_TRIGGER = Animator.StringToHash("StandUp"); 

        /// <summary>
        /// Full path hash of the base-layer locomotion state; being in that state is what marks the
        /// survivor as limping.
        /// </summary>
        private static int LIMP = Animator.StringToHash("Base Layer.Locomotion");

        public SurvivorState state;

        /// <summary>
        /// Seconds to stay stuck: the mission's stuckTime entry, or 10 if that entry is absent or
        /// the mission has no specifics at all.
        /// </summary>
        private float stuckTime = DEFAULT_STUCK_TIME;

        private Transform target;
        private SurvivorLocomotionController locomotionController;

        private ArrowHitDetector arrowHitDetector;

        /// <summary>
        /// Set once the quest has started and target is known; Update does nothing before then.
        /// </summary>
        private bool ready;

        private Stopwatch stuckStopwatch = new Stopwatch();

        private const float COLLIDER_HEIGHT_STUCK = 1f;
        private const float COLLIDER_HEIGHT_NORMAL = 2f;

        /// <summary>
        /// The stuckTime string is read with float.Parse, which throws on text that is not a
        /// number.
        /// </summary>
        protected override void OnQuestStarted(Mission quest)
        {
            base.OnQuestStarted(quest);
            if (quest.MissionSpecifics != null)
            {
                if (quest.MissionSpecifics.ContainsKey("stuckTime"))
                    stuckTime = float.Parse(quest.MissionSpecifics["stuckTime"] as string);
                else
                    stuckTime = DEFAULT_STUCK_TIME;
            }

            target = GameObject.FindGameObjectWithTag(Tags.SurvivorTarget).GetComponent<Transform>();
            ready = true;

            StartCoroutine(SurvivorStuckForTime(stuckTime));
        }

        /// <summary>
        /// Halts the stuck timer together with animation and movement, so time spent paused does
        /// not count toward standing up.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            stuckStopwatch.Pause();
            animator.enabled = false;
            locomotionController.Pause();
            locomotionController.enabled = false;
        }

        public override void Resume()
        {
            base.Resume();
            stuckStopwatch.Resume();
            animator.enabled = true;
            locomotionController.Resume();
            locomotionController.enabled = true;
        }

        /// <summary>
        /// Uses whatever target is set at this point; OnQuestStarted is the only method here that
        /// assigns it.
        /// </summary>
        void Start()
        {
            GetComponent<SurvivorLocomotionController>().SetTarget(target);
            GetComponent<UnityEngine.NavMeshAgent>().enabled = true;

            locomotionController = GetComponent<SurvivorLocomotionController>();
            arrowHitDetector = GetComponentInChildren<ArrowHitDetector>();
        }

        protected override void Update() 
        {
            base.Update();
            if (!ready)
                return;

            if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == LIMP)
            {
                state = SurvivorState.Limp;
            }

            // Within 0.5 of the target the activity ends. OnDestinationReach disables this
            // component, so the broadcast happens once.
            if (Vector3.Distance(transform.position, target.position) <= 0.5f)
            {
                OnDestinationReach();
            }

        }

        /// <summary>
        /// Shrinks the arrow hit collider to height 1 while stuck; OnStandup restores height 2.
        /// </summary>
        void OnStuckStart()
        {
            arrowHitDetector.ColliderHeight = COLLIDER_HEIGHT_STUCK;
        }

        void OnStandup()
        {
            arrowHitDetector.ColliderHeight = COLLIDER_HEIGHT_NORMAL;
        }

        /// <summary>
        /// Moves the survivor to the object tagged SurvivorMarker and marks it as stuck.
        /// </summary>
        void Stuck()
        {
            animator.SetTrigger(STUCK_TRIGGER);
            state = SurvivorState.Stuck;

            transform.position = GameObject.FindGameObjectWithTag(Tags.SurvivorMarker).transform.position;
        }

        void StandUp()
        {
            animator.SetTrigger(STANDUP_TRIGGER);
            state = SurvivorState.StandUp;
        }

        protected override void Die(GameObject attacker, TargetDeathReason deathReason) {
            base.Die(attacker, deathReason);
            animator.enabled = false;
            Messenger.Broadcast<TargetDeathEventArgs>("TargetKilled", new TargetDeathEventArgs(deathReason, attacker));
            locomotionController.enabled = false;
            this.enabled = false;
        }

        void OnDestinationReach()
        {
            animator.enabled = false;
            Messenger.Broadcast("TargetActivityFinished");
            this.enabled = false;
        }

        /// <summary>
        /// Polls the stopwatch every frame instead of using WaitForSeconds, so pausing the
        /// stopwatch delays standing up. Example: a stuckTime of 10 with a 3 second pause stands up
        /// after 13 real seconds.
        /// </summary>
        IEnumerator SurvivorStuckForTime(float time)
        {
            stuckStopwatch.Start(0f);
            while (stuckStopwatch.ElapsedTime < time)
                yield return null;
            StandUp();
        }

    }
}
