/*
 * Stand-in for the engine's Component, Behaviour and MonoBehaviour (coroutines and Invoke), and
 * the yield instructions a coroutine may return: WaitForSeconds, Coroutine, AsyncOperation.
 * The frames that drive them are run by Host.
 */
using System.Collections;

namespace UnityEngine {
	/// <summary>
	/// Component forwards tag and component lookups to its GameObject, and Behaviour.enabled calls
	/// Host.SyncBehaviour only when the value changes. MonoBehaviour hands coroutines to
	/// Host.StartCoroutine, getting named ones from Host.CallByName. Invoke adds an entry to
	/// Host.invokes due at Time.time plus the delay. Stopping coroutines sets done on the owner's
	/// matching Host.coroutines entries.
	/// </summary>
	public class Component : Object {
		internal GameObject gameObjectRef;

		public GameObject gameObject {
			get { return gameObjectRef; }
			internal set { gameObjectRef = value; }
		}

		public Transform transform {
			get { return gameObjectRef.transform; }
		}

		public bool CompareTag(string tag) {
			return gameObjectRef.CompareTag(tag);
		}

		public T GetComponent<T>() {
			return gameObjectRef.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObjectRef.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag != value) {
					enabledFlag = value;
					Host.SyncBehaviour(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, Host.NoArg);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = Host.CallByName(this, methodName, value) as IEnumerator;
			if (routine == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Host.coroutines) {
				if (ReferenceEquals(c.owner, this) && c.methodName == methodName) {
					c.done = true;
				}
			}
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in Host.coroutines) {
				if (ReferenceEquals(c.owner, this)) {
					c.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.PendingInvoke { owner = this, methodName = methodName, time = Time.time + time, frame = Host.frame });
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int frame;
		internal float until;
	}

	public class AsyncOperation : YieldInstruction {
		internal bool done;

		internal AsyncOperation(bool done) {
			this.done = done;
		}

		public bool isDone {
			get { return done; }
		}
	}
}
