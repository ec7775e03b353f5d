/*
 * Assembles a supply-collector mission. The collector character goes at the marker tagged
 * SupplyCollectorMarker. Then one supply stack is placed for each suppliesInfo entry, which names
 * a marker and a count.
 */
using System.Collections;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SupplyCollectorQuestAssembler : AbstractQuestAssembler {
		private SupplyStackPropFactory propFactory;
		private SupplyCollectorFactory characterFactory;

		public SupplyCollectorQuestAssembler(Mission mission) : base(mission) {
			propFactory = PropFactories.Instance.GetSupplyStackFactory();
			characterFactory = CharacterFactories.Instance.GetSupplyCollectorFactory();
		}

		protected override void InstantiateCharacters() {
			Transform supplyCollectorMarkerT = MarkerParent.FindChildWithTagRecursively(Tags.SupplyCollectorMarker);
			GameObject supplyCollector = characterFactory.CreateSupplyCollector(quest.Region, supplyCollectorMarkerT);
			Characters.Add(supplyCollector);
			PauseCharacters(0.25f);
		}

		protected override void InstantiateProps() {
			Transform missionParent = GameObject.Find("Mission Parent").transform;

			foreach (Hashtable supplyInfo in quest.MissionSpecifics["suppliesInfo"] as ArrayList) {
				// Convert accepts whatever numeric type the JSON decoder produced; the count
				// becomes the stack height that picks the prefab, so 3 selects supply-stack-3.
				int stackHeight = System.Convert.ToInt32(supplyInfo["count"]);
				if (stackHeight <= 0) { // No need to create stack
					continue;
				}

				string location = supplyInfo["location"] as string;
				Transform location_t = MarkerParent.FindChildRecursively(location);
				GameObject stack = propFactory.CreateStack(quest.Region, stackHeight, location_t);
				
				// Stacks are moved under the scene object named Mission Parent, which must exist,
				// and are also recorded in Props.
				stack.transform.parent = missionParent;
				Props.Add(stack);
			}
		}

	}
}
