/*
 * The part of a character that arrows can hit; its height follows the character's pose, lower
 * while a survivor is stuck.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ArrowHitDetector : MonoBehaviour {
		public float ColliderHeight { get; set; }
	}
}
