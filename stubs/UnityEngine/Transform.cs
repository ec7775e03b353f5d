/*
 * Stand-in for the engine's Transform: the parent/child tree and the pose. Local position,
 * rotation and scale are kept; world position and rotation are composed through the parents.
 * Changing the parent keeps the world position and rotation, as the engine does.
 */
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, parentRef)) {
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			if ((object)parentRef != null) {
				parentRef.children.Remove(this);
			}
			parentRef = parent;
			if ((object)parent != null) {
				parent.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			Host.Sync(gameObject);
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		Vector3 Scale {
			get {
				Vector3 s = localScale;
				return (object)parentRef == null ? s : Vector3.Scale(parentRef.Scale, s);
			}
		}

		public Vector3 position {
			get {
				if ((object)parentRef == null) {
					return localPosition;
				}
				return parentRef.position + parentRef.rotation * Vector3.Scale(parentRef.Scale, localPosition);
			}
			set {
				if ((object)parentRef == null) {
					localPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position);
				Vector3 s = parentRef.Scale;
				localPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
			}
		}

		static float Div(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public Quaternion rotation {
			get { return (object)parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = (object)parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		/// <summary>
		/// Set-only in this stub; Unity's localEulerAngles can also be read.
		/// </summary>
		public Vector3 localEulerAngles {
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}
	}
}
