/*
 * Payload of "TargetKilled": why the mission's target died and what killed it.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class TargetDeathEventArgs {
		public TargetDeathEventArgs(TargetDeathReason reason, GameObject attacker) {
			Reason = reason;
			Attacker = attacker;
		}

		public TargetDeathReason Reason { get; private set; }
		public GameObject Attacker { get; private set; }
	}
}
