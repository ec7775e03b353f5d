/*
 * Picks the survivor's material: the fixed tutorialMaterial when the last mission belongs to its
 * region's tutorial series, otherwise the base randomizer's choice.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class SurvivorMaterialRandomizer : MaterialRandomizer {

        public Material tutorialMaterial;
        protected override Material SelectMaterial() {
            if (IsRunningTutorialMission()) { 
                return tutorialMaterial;
            } else {
                return base.SelectMaterial();
            }
        }

        private bool IsRunningTutorialMission() {
            var mission = GameManager.Instance.lastMission;
            return mission.Series == mission.Region.TutorialSeries;
        }
    }
}
