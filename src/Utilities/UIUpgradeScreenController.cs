/*
 * The bow upgrade screen. It can be opened on a mission's recommended gear, with one attribute
 * selected.
 */
using Cynora.ProjectZ;
using UnityEngine;

namespace Cynora.Utilities {
	public class UIUpgradeScreenController : MonoBehaviour {
		public BowAttributeCode selectedAttributeCode;

		/// <summary>
		/// The mission whose recommended gear the screen shows; null when none.
		/// </summary>
		public Mission recommendedGearQuest;

		public void EnableRecommendedGearForQuest(Mission mission) {
			recommendedGearQuest = mission;
		}
	}
}
