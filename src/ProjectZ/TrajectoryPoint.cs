/*
 * One sampled point on an arrow trajectory: its time, position and velocity.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	internal class TrajectoryPoint {
		public float time;
		public Vector3 position;
		public Vector3 velocity;
	}
}
