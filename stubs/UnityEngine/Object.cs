/*
 * Stand-in for the engine's UnityEngine.Object: names, Unity's null rule (a destroyed object
 * equals null), Instantiate, Destroy and the Find helpers.
 * Instantiate copies a GameObject tree: each component gets the original's field values the way
 * the engine serialises them (values, engine objects, arrays and lists of those, [Serializable]
 * classes); references into the copied tree point at the copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set {
				if (this is Component c) {
					c.gameObject.name = value;
				} else {
					objectName = value;
				}
			}
		}

		internal static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (!IsNull(obj)) {
				Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static void DestroyImmediate(Object obj) {
			Host.DestroyNow(obj);
		}

		/// <summary>
		/// Empty in this stub, so nothing is marked; in Unity the object's root is kept alive
		/// across a scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
		}

		public static Object FindObjectOfType(Type type) {
			return Live(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Live(typeof(T)).Cast<T>().ToArray();
		}

		static IEnumerable<Object> Live(Type type) {
			foreach (GameObject go in Host.world.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					yield return go;
				}
				foreach (Component c in go.components.ToArray()) {
					if (type.IsInstanceOfType(c)) {
						yield return c;
					}
				}
			}
		}

		// ---- cloning ----

		static readonly object Skip = new object();

		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (IsNull(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)source == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), typeof(Object));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map, typeof(Component));
					if (pair.Key is Behaviour b) {
						((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
					}
				}
			}
			if (position.HasValue) {
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			Host.AddToWorld(root);
			Host.Sync(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform, st = source.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if ((object)parent != null) {
				t.parentRef = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in st.children) {
				CloneTree(child.gameObject, t, map);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stop) {
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) {
						continue;
					}
					object value = CopyValue(f.GetValue(from), f.FieldType, map, 0);
					if (value != Skip) {
						f.SetValue(to, value);
					}
				}
			}
		}

		static bool Serialisable(Type t) {
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth) {
			if (value == null) {
				return Serialisable(type) || type.IsArray || IsList(type) ? null : Skip;
			}
			Type t = value.GetType();
			if (value is Object o) {
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (t.IsValueType || t == typeof(string)) {
				return value;
			}
			if (depth > 7) {
				return Skip;
			}
			Type element = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
			if (element != null) {
				if (!Serialisable(element)) {
					return Skip;
				}
				IList items = (IList)value;
				IList copy = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++) {
					object item = CopyValue(items[i], element, map, depth + 1);
					item = item == Skip ? null : item;
					if (t.IsArray) {
						copy[i] = item;
					} else {
						copy.Add(item);
					}
				}
				return copy;
			}
			if (!Serialisable(t)) {
				return Skip;
			}
			object clone = RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) {
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = CopyValue(f.GetValue(value), f.FieldType, map, depth + 1);
					f.SetValue(clone, v == Skip ? null : v);
				}
			}
			return clone;
		}

		static bool IsList(Type t) {
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}
	}
}
