/*
 * Per-stat bow upgrade changes, each with a flag telling whether that stat changed at all.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	public struct BowUpgradeDelta
	{
		public int powerDelta;
		public bool hasPowerChanged;
		
		public int capacityDelta;
		public bool hasCapacityChanged;
		
		public int bowSightDelta;
		public bool hasSightChanged;
		
		public float stabilityDelta;
		public bool hasStabilityChanged;
	}
}
