/*
 * Stand-in for the engine's GameObject: a named, tagged object holding a Transform and other
 * components, with activation, component lookup, Find by name or tag among the active objects of
 * the world, and SendMessage (calls the named method, public or not, on every component).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Keeps components in a list, Transform first, and passes activation changes and added
	/// behaviours to Host for their life-cycle messages.
	/// </summary>
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inWorld;
		bool active = true;

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool addToWorld) {
			this.name = name;
			tag = "Untagged";
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (addToWorld) {
				Host.AddToWorld(this);
			}
		}

		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get; set; }

		public int layer { get; set; }

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
			internal set { active = value; }
		}

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parentRef;
				return active && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Host.Sync(this);
			}
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if ((object)GetComponent(req.requiredType) == null) {
					AddComponent(req.requiredType);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) {
				Host.SyncBehaviour(b);
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>() {
			if (!activeInHierarchy) {
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null) {
				return found;
			}
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public static GameObject Find(string name) {
			return Host.world.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.world.Where(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, Host.NoArg);
		}

		public void SendMessage(string methodName, object value) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && Host.FindMethod(c.GetType(), methodName, value) != null) {
					received = true;
					Host.CallByName(c, methodName, value);
				}
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}
}
