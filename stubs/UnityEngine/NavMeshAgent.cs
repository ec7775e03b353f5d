/*
 * Stand-in for the engine's NavMeshAgent (Unity 5.x, namespace UnityEngine): no mesh; while
 * enabled and not stopped, each Host.Step moves the transform straight toward the destination
 * at `speed` until it is within stoppingDistance. Stop()/Resume() halt and restart the motion;
 * enabling the agent again clears a stop, as the engine's fresh agent does.
 */
namespace UnityEngine {
	public class NavMeshAgent : Behaviour {
		Vector3 target;
		bool hasPath;
		bool stopped;
		Vector3 moved;

		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;

		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
			set {
				target = value;
				hasPath = true;
			}
		}

		public Vector3 velocity {
			get { return moved; }
			set { moved = value; }
		}

		public Vector3 desiredVelocity {
			get {
				if (!enabled || stopped || !hasPath || remainingDistance <= stoppingDistance) {
					return Vector3.zero;
				}
				return (target - transform.position).normalized * speed;
			}
		}

		public float remainingDistance {
			get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
		}

		public bool pathPending {
			get { return false; }
		}

		public void Stop() {
			stopped = true;
		}

		public void Resume() {
			stopped = false;
		}

		void OnEnable() {
			stopped = false;
		}

		internal void Move(float deltaTime) {
			Vector3 step = desiredVelocity * deltaTime;
			if (step == Vector3.zero) {
				moved = Vector3.zero;
				return;
			}
			float left = remainingDistance - stoppingDistance;
			if (step.magnitude > left) {
				step = step.normalized * left;
			}
			transform.position += step;
			moved = deltaTime > 0f ? step / deltaTime : Vector3.zero;
			if (updateRotation && (step.x != 0f || step.z != 0f)) {
				transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0f, step.z));
			}
		}
	}
}
