/*
 * Stand-in for the engine's Animator: keeps the parameters it is given (readable back); plays
 * nothing. A damped SetFloat moves the value toward the target by deltaTime / dampTime of the
 * way (at once for no damping). Root motion is none: deltaPosition is zero and rootRotation is
 * the transform's rotation. No state plays: the current state's hash is 0, never in transition.
 * Stand-in only: WasTriggered.
 */
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		public int fullPathHash { get; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly HashSet<int> triggers = new HashSet<int>();

		public float speed { get; set; } = 1f;

		public Vector3 deltaPosition {
			get { return Vector3.zero; }
		}

		public Quaternion rootRotation {
			get { return transform.rotation; }
		}

		public static int StringToHash(string name) {
			return (int)Application.Crc32(Encoding.UTF8.GetBytes(name));
		}

		public void SetBool(int id, bool value) {
			parameters[id] = value;
		}

		public void SetInteger(int id, int value) {
			parameters[id] = value;
		}

		public void SetFloat(int id, float value, float dampTime, float deltaTime) {
			float current = GetFloat(id);
			parameters[id] = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
		}

		public void SetTrigger(int id) {
			triggers.Add(id);
		}

		public bool GetBool(int id) {
			return parameters.TryGetValue(id, out object v) && v is bool b && b;
		}

		public int GetInteger(int id) {
			return parameters.TryGetValue(id, out object v) && v is int i ? i : 0;
		}

		public float GetFloat(int id) {
			return parameters.TryGetValue(id, out object v) && v is float f ? f : 0f;
		}

		public bool WasTriggered(int id) {
			return triggers.Contains(id);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex) {
			return false;
		}
	}
}
