/*
 * Drives a helper that ferries supply crates, one at a time, from stacks to a single unload
 * target, and animates its fear of nearby zombies. On enable it sorts every supply stack by
 * distance from its starting point and, after a short delay, walks to the nearest one through the
 * locomotion controller. Trigger contacts advance the cycle. Touching a stack pops a crate and
 * starts the pickup animation, the pickup and ready handlers parent and place the crate and send
 * the helper to the unload target, and touching that target hands the crate over and picks the
 * next stack. When no stacks remain it broadcasts TargetActivityFinished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class SupplyCollectorController : AbstractHumanController
    {
        private enum SupplyCollectorState {
            Idling,
            Moving,
            Collecting
        }

        private enum SupplyCollectorAnimationState {
            Idling,
            Running,
            Picking
        }

        /// <summary>
        /// Minimum distance kept from a stack's centre when a pickup starts; positions closer than
        /// this are pushed out to exactly this radius.
        /// </summary>
        private const float DISTANCE_FROM_STACK_THRESHOLD = 1.5f;

        /// <summary>
        /// Local offset and Euler rotation that OnSupplyReady gives a carried crate under
        /// supplyParent; they only hold relative to that parent.
        /// </summary>
        private readonly Vector3 SUPPLY_CRATE_POSITION_CORRECTION = new Vector3(-0.0267835f, -0.2526981f, 0.2553281f); 
        private readonly Vector3 SUPPLY_CRATE_ROTATION_CORRECTION = new Vector3(351.6178f, 298.6912f, 271.0885f); 

        private readonly int SUPPLY_HEIGHT_INT = Animator.StringToHash("Supply Height"); 
        private readonly int HAS_SUPPLY_BOOL = Animator.StringToHash("Has Supply"); 
        private readonly int PICKUP_SUPPLY_TRIGGER = Animator.StringToHash("Pickup Supply");   
        private readonly int IDLE_TRIGGER  = Animator.StringToHash("Idle");   

        private readonly int AREA_CLEAR_BOOL = Animator.StringToHash("Area Clear"); 
        private readonly int TENSE_UP_BOOL = Animator.StringToHash("Tense Up");
        private readonly int COWER_BOOL = Animator.StringToHash("Cower");


        /// <summary>
        /// Transform the carried crate is parented to; it must be assigned, since OnPickupSupply
        /// reparents the crate to it.
        /// </summary>
        public Transform supplyParent;

        private SupplyCollectorLocomotionController locomotionController;

        /// <summary>
        /// Stacks still to visit, nearest first as measured once at enable time; each is removed
        /// from the front as it becomes current.
        /// </summary>
        private IList<SupplyStackController> supplyStacks;
        private SupplyStackController currentStack;

        /// <summary>
        /// True from OnPickupSupply until the crate is unloaded; while it is set, Update leaves the
        /// fear flags on the animator unchanged.
        /// </summary>
        private bool carryingSupply;
        /// <summary>
        /// The crate being picked up or carried; while it is non-null a second pickup is blocked,
        /// and unloading requires it.
        /// </summary>
        private SupplyController supply;

        private Transform supplyUnloadTarget;

        protected override void Awake() {
            base.Awake();
            locomotionController = GetComponent<SupplyCollectorLocomotionController>();
        }

        protected override void OnEnable() {
            base.OnEnable();

            var currentPosition = transform.position;

            // Ordering uses the position at enable time only, so stacks are never re-sorted as the
            // helper moves. Example: stacks 4 and 9 units away are visited in that order wherever
            // the first trip ends.
            supplyStacks = FindObjectsOfType<SupplyStackController>()
                .Select(go => go.GetComponent<SupplyStackController>())
                .OrderBy(s => Vector3.Distance(currentPosition, s.transform.position))
                .ToList();

            // An object tagged SupplyUnloadTarget must exist when this runs, because its transform
            // is read at once.
            supplyUnloadTarget = GameObject.FindGameObjectWithTag(Tags.SupplyUnloadTarget).transform;
            // Starts the first trip 0.1 seconds after enabling rather than inside OnEnable itself.
            StartCoroutine(DelayedContinueProcessingSupplyStack(0.1f));

        }

		public override void Pause() 
		{
        	base.Pause();
        	animator.enabled = false;
            locomotionController.Pause();
		}

		public override void Resume() 
		{
        	base.Resume();
        	animator.enabled = true;
            locomotionController.Resume();
		}

        public override void Hit(GameObject attacker)
        {
            if (!Alive)
                return;
            
            base.Hit(attacker);
        }

        /// <summary>
        /// Movement stops while zombies attack. The paused check keeps a repeated attack notice
        /// from pausing twice, and the matching check in OnZombieAttackDone resumes only if
        /// movement was paused.
        /// </summary>
        protected override void OnUnderZombieAttack()
        {
            base.OnUnderZombieAttack();
            if (!locomotionController.paused)
                locomotionController.Pause();
        }

        protected override void OnZombieAttackDone()
        {
            base.OnZombieAttackDone();
            if (locomotionController.paused)
                locomotionController.Resume();
        }

        /// <summary>
        /// Freezes animation, reports the death, and disables both this component and its
        /// locomotion, so no further trips or fear updates run.
        /// </summary>
        protected override void Die(GameObject attacker, TargetDeathReason deathReason) {
            base.Die(attacker, deathReason);
            animator.enabled = false;
            Messenger.Broadcast<TargetDeathEventArgs>("TargetKilled", new TargetDeathEventArgs(deathReason, attacker));
            locomotionController.enabled = false;
            this.enabled = false;
        }

        protected override void Update() {
            base.Update();

            // Fear flags are set only while empty-handed. A zombie within 15 units counts as
            // close, and one within 5 also counts as closer. Example: zombies at 10 and 20 give
            // close 1 and closer 0, so Tense Up; any zombie under 5 gives Cower. Exactly one of
            // the three flags is true.
            if (!carryingSupply) { 
                var nZombiesClose = 0;
                var nZombiesCloser = 0;

                foreach (var zombie in ZombiePoolManager.Instance.AliveZombies) {
                    var localZombieDistance = (zombie.transform.position - transform.position).magnitude;
                    if (localZombieDistance < 15) {
                        nZombiesClose++;

                        if (localZombieDistance < 5) {
                            nZombiesCloser++;
                        }
                    }
                }

                var tenseUp = nZombiesClose > 0 && nZombiesCloser == 0;
                var cower = nZombiesCloser > 0;
                var areaClear = !(tenseUp || cower);

                animator.SetBool(AREA_CLEAR_BOOL, areaClear);
                animator.SetBool(TENSE_UP_BOOL, tenseUp);
                animator.SetBool(COWER_BOOL, cower);
            }
        }

        /// <summary>
        /// Handles three kinds of contact. A stack starts a pickup, the unload target ends a
        /// delivery, and a living zombie (its tag searched up the hierarchy) is told it reached
        /// this helper and is added to attackers.
        /// </summary>
        void OnTriggerEnter(Collider otherCollider) {
            if (otherCollider.CompareTag(Tags.SupplyStack)) {
                OnReachSupplyStack(otherCollider.GetComponent<SupplyStackController>());
            } else if (otherCollider.CompareTag(Tags.SupplyUnloadTarget)) {
                OnReachSupplyUnloadTarget(otherCollider.gameObject);
            } else if (otherCollider.transform.CompareTagUpInHierarchy(Tags.Zombie)) {
                var zombieController = otherCollider.transform.GetComponentUpInHierarchy<ZombieLegacyController>();
                if (zombieController.Alive) {
                    zombieController.ReachedTarget(gameObject, false);
                    attackers.Add(zombieController.gameObject);
                }
            }
        }

        IEnumerator DelayedContinueProcessingSupplyStack(float duration) {
            yield return new WaitForSeconds(duration);
            ContinueProcessingSupplyStack();
        }

        /// <summary>
        /// Keeps the current stack until it is empty, then takes the next. It reports completion
        /// only when no usable current stack remains and the list is empty; otherwise it heads for
        /// the current stack.
        /// </summary>
        void ContinueProcessingSupplyStack() {
            if (currentStack == null || currentStack.SuppliesLeft == 0) {
                if (supplyStacks.Count > 0) {
                    currentStack = PopNextSupplyStack();
                } else {
                    OnAllSuppliesCollected();
                    return;
                }
            }

            MoveTowards(currentStack.transform);
        }

        /// <summary>
        /// Takes the nearest remaining stack. Callers check Count first, because an empty list
        /// would throw here.
        /// </summary>
        SupplyStackController PopNextSupplyStack() {
            var supplyStack = supplyStacks[0];
            supplyStacks.RemoveAt(0);
            return supplyStack;
        }

        void MoveTowards(Transform target) {
            locomotionController.SetTarget(target);
        }

        /// <summary>
        /// Ignored while a crate is already held, so repeated trigger entries cannot pop more
        /// crates. The crate's height is passed to the animator as Supply Height before the pickup
        /// trigger fires.
        /// </summary>
        void OnReachSupplyStack(SupplyStackController supplyStack) 
        {
            if (supply != null)
                return;

            supply = supplyStack.PopNextSupply();

            animator.SetInteger(SUPPLY_HEIGHT_INT, supply.height);
            animator.SetTrigger(PICKUP_SUPPLY_TRIGGER);

            // Pushes the helper out along the line from the stack centre to exactly 1.5. Example:
            // standing 1.0 east of the centre moves it to 1.5 east. Standing exactly on the centre
            // gives a zero direction and leaves it on the centre.
            float distance = Vector3.Distance(supplyStack.transform.position, transform.position);
            if (distance < DISTANCE_FROM_STACK_THRESHOLD)
            {
                var dif = transform.position - supplyStack.transform.position;
                var direction = dif.normalized;
                var directionLocal = direction * DISTANCE_FROM_STACK_THRESHOLD;
                transform.position = supplyStack.transform.position + directionLocal;
            }
        }

        /// <summary>
        /// Relies on supply having been set by OnReachSupplyStack. Reparenting keeps the crate's
        /// world pose until OnSupplyReady applies the fixed local offsets.
        /// </summary>
        void OnPickupSupply() {
            supply.transform.parent = supplyParent;
            supply.transform.forward = transform.forward;

            animator.SetBool(HAS_SUPPLY_BOOL, true);

            carryingSupply = true;
        }

        /// <summary>
        /// Snaps the crate to its carry pose first, so the trip to the unload target starts only
        /// once the crate is placed.
        /// </summary>
        void OnSupplyReady() {
            var supplyTransform = supply.transform;
            supplyTransform.localPosition = SUPPLY_CRATE_POSITION_CORRECTION;
            supplyTransform.localEulerAngles = SUPPLY_CRATE_ROTATION_CORRECTION;

            MoveTowards(supplyUnloadTarget);
        }

        /// <summary>
        /// Does nothing without a crate, so passing the target empty-handed changes nothing.
        /// Otherwise the crate object goes to the car's UnloadSupply, the animator returns to idle,
        /// fear flags start updating again, and the next trip begins at once.
        /// </summary>
        void OnReachSupplyUnloadTarget(GameObject supplyUnloadTarget) 
        {
            if (supply != null) {
                var carController = supplyUnloadTarget.GetComponent<SupplyCarController>();
                carController.UnloadSupply(supply.gameObject);
                supply = null;

                animator.SetBool(HAS_SUPPLY_BOOL, false);
                animator.SetTrigger(IDLE_TRIGGER);

                carryingSupply = false;

                ContinueProcessingSupplyStack();
            }
        }

        void OnAllSuppliesCollected()
        {
            Messenger.Broadcast("TargetActivityFinished");
        }

        protected override void OnDisable()
        {
            base.OnDisable();

        }

    }
}
