/*
 * Input snapshot holding rotation deltas, the shoot button state, a relax request, and constant
 * horizontal and vertical rotation.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	public struct UserInputState
	{
		public Vector2 angularDeltas;		// angular rotations Vector3(x, y)
		public ShootButtonState shootState;		// button state
		public bool relaxArrow;		// should we relax
		public float horizontalConstantRotation;
		public float verticalConstantRotation;
	}
}
