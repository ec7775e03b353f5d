/*
 * Base for components that exist once and live across scenes. Instance returns the live
 * component, finding it in the scene or creating a GameObject named after the type to hold it.
 */
using UnityEngine;

namespace Cynora.Behaviours {
	public class UnityPersistentSingleton<T> : MonoBehaviour where T : UnityPersistentSingleton<T> {
		private static T instance;

		public static T Instance {
			get {
				// A destroyed instance compares equal to null, so a new one is found or made.
				if (instance == null) {
					instance = FindObjectOfType(typeof(T)) as T;
					if (instance == null) {
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return instance;
			}
		}

		protected virtual void Awake() {
			if (instance == null) {
				instance = this as T;
			}
			DontDestroyOnLoad(gameObject);
		}
	}
}
