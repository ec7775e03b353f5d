/*
 * Destroys its game object five seconds after the component starts.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class TimedDestroy : MonoBehaviour {
		float destroyTime = 5f;
		
		void Start () {
			Destroy(gameObject, destroyTime);
		}
	}
}
