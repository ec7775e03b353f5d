/*
 * Stand-in for the engine's Camera, Light, AudioSource, AudioClip, Collider, BoxCollider,
 * Rigidbody, Material and Texture: they hold their settings; nothing is drawn, played or
 * simulated. A camera maps world points to screen pixels one unit per pixel, measured from the
 * camera's position along its axes (a camera at the origin maps (100, 400) to pixel (100, 400)).
 */
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				return Host.world.Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
					.SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			return Quaternion.Inverse(transform.rotation) * (position - transform.position);
		}
	}

	public class Light : Behaviour {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = (object)clip != null;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
	}

	public class Rigidbody : Component {
	}

	public class Material : Object {
	}

	public class Texture : Object {
	}
}
