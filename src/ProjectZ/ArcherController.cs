/*
 * The archer. The HUD reads how many arrows it has left.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ArcherController : MonoBehaviour {
		public int arrowsLeft;
	}
}
