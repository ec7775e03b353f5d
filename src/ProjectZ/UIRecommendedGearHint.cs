/*
 * Holds the attribute, recommended value, satisfied flags and mission for one recommended-gear
 * hint.
 */
using UnityEngine;
using Cynora.Behaviours;

namespace Cynora.ProjectZ
{
    public class UIRecommendedGearHint : MonoBehaviour
    {
        public BowAttributeCode bowAttributeCode;
        public bool isRecommendedValueSatisfied;
        public bool isBowRecommended;
        public string recommendedValue;
        public Mission quest;
    }
}
