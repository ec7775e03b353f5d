/*
 * Assembles a survivor mission: one survivor at the marker tagged SurvivorMarker, built from the
 * whole mission so the factory can pick the tutorial prefab.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SurvivorQuestAssembler : AbstractQuestAssembler {
		private SurvivorFactory characterFactory;

		public SurvivorQuestAssembler(Mission mission) : base(mission) {
			characterFactory = CharacterFactories.Instance.GetSurvivorFactory();
		}

		protected override void InstantiateCharacters() {
			Transform survivorMarkerT = MarkerParent.FindChildWithTagRecursively(Tags.SurvivorMarker);
			GameObject survivor = characterFactory.CreateSurvivor(quest, survivorMarkerT);
			Characters.Add(survivor);
			PauseCharacters(0.25f);
		}
		
	}
}
