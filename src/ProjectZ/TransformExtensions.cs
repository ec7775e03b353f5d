/*
 * Hierarchy searches on transforms: up through the parents, or down through all descendants.
 */
using System;
using UnityEngine;

namespace Cynora.ProjectZ {
	public static class TransformExtensions {
		/// <summary>
		/// True when this transform or any of its parents carries the tag.
		/// </summary>
		public static bool CompareTagUpInHierarchy(this Transform t, string tag) {
			for (Transform current = t; current != null; current = current.parent) {
				if (current.CompareTag(tag)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The first component of type T on this transform or its nearest parent, or null.
		/// </summary>
		public static T GetComponentUpInHierarchy<T>(this Transform t) where T : Component {
			for (Transform current = t; current != null; current = current.parent) {
				T component = current.GetComponent<T>();
				if (component != null) {
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search of the descendants for one with the given name, or null.
		/// </summary>
		public static Transform FindChildRecursively(this Transform t, string name) {
			return FindChild(t, child => child.name == name);
		}

		/// <summary>
		/// Depth-first search of the descendants for one carrying the tag, or null.
		/// </summary>
		public static Transform FindChildWithTagRecursively(this Transform t, string tag) {
			return FindChild(t, child => child.CompareTag(tag));
		}

		private static Transform FindChild(Transform t, Func<Transform, bool> match) {
			for (int i = 0; i < t.childCount; i++) {
				Transform child = t.GetChild(i);
				if (match(child)) {
					return child;
				}
				Transform found = FindChild(child, match);
				if (found != null) {
					return found;
				}
			}
			return null;
		}
	}
}
