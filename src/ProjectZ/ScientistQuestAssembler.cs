/*
 * Assembles a scientist mission. The scientist goes at the marker tagged ScientistMarker. Then one
 * dead zombie goes at each location listed in the mission's samplesInfo; each is parented to the
 * scene object named Mission Parent and recorded in Props.
 */
using System.Collections;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ScientistQuestAssembler : AbstractQuestAssembler {
		private DeadZombiePropFactory propFactory;
		private ScientistFactory characterFactory;

		public ScientistQuestAssembler(Mission mission) : base(mission) {
			propFactory = PropFactories.Instance.GetDeadZombieFactory();
			characterFactory = CharacterFactories.Instance.GetScientistFactory();
		}

		protected override void InstantiateCharacters() {
			Transform scientistMarkerT = MarkerParent.FindChildWithTagRecursively(Tags.ScientistMarker);
			GameObject scientist = characterFactory.CreateScientist(quest.Region, scientistMarkerT);
			Characters.Add(scientist);
			PauseCharacters(0.25f);
		}

		protected override void InstantiateProps() {
			Transform missionParent = GameObject.Find("Mission Parent").GetComponent<Transform>();
			Hashtable samplesInfo = quest.MissionSpecifics["samplesInfo"] as Hashtable;
			ArrayList requiredLocations = samplesInfo["requiredLocations"] as ArrayList;

			// Each name must match a child somewhere under MarkerParent; a name listed twice puts
			// two zombies on the same marker, each with its own random prefab.
			foreach (string markerName in requiredLocations) {
				Transform markerT = MarkerParent.FindChildRecursively(markerName);
				GameObject zombie = propFactory.CreateDeadZombie(quest.Region, markerT);
				zombie.transform.parent = missionParent;
				Props.Add(zombie);
			}
		}

	}
}
