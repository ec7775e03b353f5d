/*
 * Assembles a safehouse mission: no characters, and one safehouse prop placed at the marker tagged
 * SafehouseMarker under MarkerParent and recorded in Props.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SafehouseQuestAssembler : AbstractQuestAssembler {
		private SafehousePropFactory propFactory;

		public SafehouseQuestAssembler(Mission mission) : base(mission) {
			propFactory = PropFactories.Instance.GetSafehouseFactory();
		}

		/// <summary>
		/// Left empty because this mission type places no characters.
		/// </summary>
		protected override void InstantiateCharacters() {}

		protected override void InstantiateProps() {
			Transform safehouseMarkerT = MarkerParent.FindChildWithTagRecursively(Tags.SafehouseMarker);
			GameObject safehouse = propFactory.CreateSafehouse(quest.Region, safehouseMarkerT);
			Props.Add(safehouse);
		}
	}
}
