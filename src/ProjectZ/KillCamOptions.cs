/*
 * Settings for a kill cam: the arrow hit result, a slowdown factor and a stopping distance.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	public struct KillCamOptions
	{
		public ArrowHitSimResult simResult;
		public float slowDownFactor;
		public float stoppingDistanceFromTarget;
	}
}
