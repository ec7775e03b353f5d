/*
 * Stand-in only (no engine counterpart): the frame loop and life cycle the engine runs.
 * Step(dt) plays one frame: answers from outside the engine (Later), pending Starts, Update,
 * coroutines, Invokes, NavMeshAgent motion, OnAnimatorMove, LateUpdate, then due destroys.
 * Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnAnimatorMove) are
 * found by name like the engine does: the most derived declaration, public or not. An exception
 * in one is logged and the frame goes on.
 * Reset() destroys everything and clears time, coroutines, invokes, assets and scenes (tests).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Holds the shared state the stubs go through: the world of live objects, running coroutines,
	/// pending Invokes, the destroy queue with due times, and registered scenes. Activation changes
	/// pass through Sync and SyncBehaviour, which send Awake once and then OnEnable or OnDisable
	/// whenever a behaviour's wanted state flips, and stop a MonoBehaviour's coroutines when its
	/// object goes inactive. DestroyNow and RemoveFromWorld act on a whole subtree gathered breadth
	/// first. Message lookups are cached per type and name, misses included.
	/// </summary>
	public static class Host {
		internal class PendingInvoke {
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public int frame;
		}

		internal static readonly List<GameObject> world = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Action> later = new List<Action>();
		internal static readonly object NoArg = new object();
		internal static int frame;

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// A plugin's answer, delivered at the start of the next frame, as the engine delivers them.
		internal static void Later(Action answer) {
			later.Add(answer);
		}

		public static void RegisterScene(string sceneName, Action builder) {
			scenes[sceneName] = builder;
		}

		/// <summary>
		/// No FixedUpdate, physics step or rendering happens in a step, unlike the engine's frame.
		/// </summary>
		public static void Step(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action answer in answers) {
				try {
					answer();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b.onEnabled && !b.started && !b.destroyed) {
					b.started = true;
					Message(b, "Start");
				}
			}
			RunMessage("Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && Ready(c)) {
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (PendingInvoke inv in invokes.ToArray()) {
				if (Object.IsNull(inv.owner)) {
					invokes.Remove(inv);
				} else if (frame > inv.frame && Time.time >= inv.time) {
					invokes.Remove(inv);
					CallByName(inv.owner, inv.methodName, NoArg);
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b is NavMeshAgent agent && b.onEnabled && !b.destroyed) {
					agent.Move(Time.deltaTime);
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b is Animator && b.onEnabled && !b.destroyed) {
					foreach (Component c in b.gameObject.components.ToArray()) {
						if (c is MonoBehaviour m && m.onEnabled && !m.destroyed) {
							Message(m, "OnAnimatorMove");
						}
					}
				}
			}
			RunMessage("LateUpdate");
			var due = destroyQueue.Where(d => Time.time >= d.Value).ToList();
			destroyQueue.RemoveAll(d => Time.time >= d.Value);
			foreach (KeyValuePair<Object, float> d in due) {
				DestroyNow(d.Key);
			}
			Input.EndFrame();
		}

		public static void Reset() {
			foreach (GameObject go in world.ToArray()) {
				if ((object)go.transform.parentRef == null) {
					DestroyNow(go);
				}
			}
			foreach (GameObject go in world.ToArray()) {
				DestroyNow(go);
			}
			foreach (Object asset in AssetBundle.assets.Values) {
				DestroyNow(asset);
			}
			world.Clear();
			coroutines.Clear();
			invokes.Clear();
			later.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			AssetBundle.assets.Clear();
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Clear();
			Screen.width = Screen.DefaultWidth;
			Screen.height = Screen.DefaultHeight;
			Handheld.ActivityIndicatorRunning = false;
			Application.loadedLevelName = "";
			Social.Active = new SocialPlatforms.LocalPlatform();
		}

		static IEnumerable<Behaviour> Behaviours() {
			foreach (GameObject go in world.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is Behaviour b) {
						yield return b;
					}
				}
			}
		}

		static void RunMessage(string name) {
			foreach (Behaviour b in Behaviours()) {
				if (b.onEnabled && b.started && !b.destroyed) {
					Message(b, name);
				}
			}
		}

		// ---- life cycle ----

		static List<GameObject> Subtree(GameObject go) {
			var all = new List<GameObject> { go };
			for (int i = 0; i < all.Count; i++) {
				all.AddRange(all[i].transform.children.Select(t => t.gameObject));
			}
			return all;
		}

		internal static void AddToWorld(GameObject root) {
			foreach (GameObject go in Subtree(root)) {
				if (!go.inWorld) {
					go.inWorld = true;
					world.Add(go);
				}
			}
		}

		// Takes an object out of the world as an asset (what a bundle holds): it is no longer
		// found, stepped or enabled.
		internal static void RemoveFromWorld(GameObject root) {
			foreach (GameObject go in Subtree(root)) {
				foreach (Component c in go.components.ToArray()) {
					if (c is Behaviour b && b.onEnabled) {
						b.onEnabled = false;
						Message(b, "OnDisable");
					}
				}
				go.inWorld = false;
				world.Remove(go);
			}
		}

		internal static void Sync(GameObject root) {
			if (root.inWorld) {
				foreach (GameObject go in Subtree(root)) {
					foreach (Component c in go.components.ToArray()) {
						if (c is Behaviour b) {
							SyncBehaviour(b);
						}
					}
				}
			}
		}

		// Brings a behaviour's messages in line with its object's activity and its enabled flag.
		internal static void SyncBehaviour(Behaviour b) {
			GameObject go = b.gameObjectRef;
			if ((object)go == null || !go.inWorld || b.destroyed) {
				return;
			}
			if (go.activeInHierarchy && !b.awoken) {
				b.awoken = true;
				Message(b, "Awake");
			}
			bool active = go.activeInHierarchy && !b.destroyed;
			bool want = active && b.enabledFlag;
			if (want && !b.onEnabled) {
				b.onEnabled = true;
				Message(b, "OnEnable");
			} else if (!want && b.onEnabled) {
				b.onEnabled = false;
				Message(b, "OnDisable");
			}
			if (!active && b is MonoBehaviour m) {
				m.StopAllCoroutines();
			}
		}

		internal static void DestroyNow(Object obj) {
			if (Object.IsNull(obj)) {
				return;
			}
			if (obj is GameObject root) {
				List<GameObject> all = Subtree(root);
				List<Behaviour> behaviours = all.SelectMany(go => go.components.OfType<Behaviour>()).ToList();
				if (root.inWorld) {
					foreach (Behaviour b in behaviours.Where(b => b.onEnabled)) {
						b.onEnabled = false;
						Message(b, "OnDisable");
					}
					foreach (Behaviour b in behaviours.Where(b => b.awoken)) {
						Message(b, "OnDestroy");
					}
				}
				foreach (GameObject go in all) {
					go.destroyed = true;
					go.components.ForEach(c => c.destroyed = true);
					go.inWorld = false;
					world.Remove(go);
				}
				Transform parent = root.transform.parentRef;
				if ((object)parent != null) {
					parent.children.Remove(root.transform);
				}
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
			} else if (obj is Component c) {
				if (c is Behaviour b && c.gameObject.inWorld) {
					if (b.onEnabled) {
						b.onEnabled = false;
						Message(b, "OnDisable");
					}
					if (b.awoken) {
						Message(b, "OnDestroy");
					}
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				c.done = true;
				Debug.LogException(e);
				return;
			}
			c.frame = frame;
			if (c.routine.Current is WaitForSeconds wait) {
				c.until = Time.time + wait.seconds;
			}
		}

		static bool Ready(Coroutine c) {
			GameObject go = c.owner.gameObjectRef;
			if (c.owner.destroyed || !go.inWorld || !go.activeInHierarchy) {
				c.done = true;
				return false;
			}
			object current = c.routine.Current;
			if (current is Coroutine inner) {
				return inner.done;
			}
			if (current is AsyncOperation op) {
				return op.isDone;
			}
			if (current is WWW www) {
				return www.isDone;
			}
			// Any other yielded value resumes on the next frame here, whereas the engine runs a
			// yielded IEnumerator, such as a custom yield instruction, until it finishes.
			return frame > c.frame && (!(current is WaitForSeconds) || Time.time >= c.until);
		}

		// ---- finding and calling methods by name ----

		static void Message(Behaviour b, string name) {
			Type type = b.GetType();
			if (!messages.TryGetValue(type, out Dictionary<string, MethodInfo> byName)) {
				messages[type] = byName = new Dictionary<string, MethodInfo>();
			}
			if (!byName.TryGetValue(name, out MethodInfo method)) {
				byName[name] = method = FindMethod(type, name, NoArg);
			}
			if (method != null) {
				Call(b, method, null);
			}
		}

		// The most derived method of that name taking the value (or, failing that, nothing).
		internal static MethodInfo FindMethod(Type type, string name, object value) {
			for (Type t = type; t != null; t = t.BaseType) {
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(Declared)) {
					if (m.Name != name) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) {
						none = m;
					} else if (ps.Length == 1 && value != NoArg
						&& (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
						return m;
					}
				}
				if (none != null) {
					return none;
				}
			}
			return null;
		}

		internal static object CallByName(object target, string name, object value) {
			MethodInfo method = FindMethod(target.GetType(), name, value);
			if (method == null) {
				Debug.LogError("Method " + target.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			return Call(target, method, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		static object Call(object target, MethodInfo method, object[] args) {
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
