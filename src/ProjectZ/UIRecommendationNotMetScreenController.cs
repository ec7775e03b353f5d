/*
 * Warns the player when the current bow falls below a mission's recommended attribute values, then
 * lets them upgrade, dismiss or accept the challenge anyway. SetMission must run before the screen
 * is enabled, because OnEnable calls Init, which reads the stored mission. The same shortfall
 * test, a recommended value greater than the bow's current value, is used in three places: when
 * filling the rows, when collecting the gears reported on acceptance, and when choosing which
 * attribute the upgrade screen preselects.
 */
using UnityEngine;
using System.Collections.Generic;
using Cynora.Behaviours;
using Cynora.GUI.AlertView;
using Cynora.Utilities;

namespace Cynora.ProjectZ
{
    public class UIRecommendationNotMetScreenController : MonoBehaviour
    {
        /// <summary>
        /// These are parallel arrays: slot i of each holds the widget, icon, recommended value,
        /// current value and name for the i-th unmet attribute.
        /// </summary>
        public UIWidget[] wdtRecommendedGears;
        public UISprite[] sprtRecommendedGearIcon;
        public UILabel[] lbRecommendedValues;
        public UILabel[] lbCurrentValues;
        public UILabel[] lbGearName;
        public UILabel lbBringItOn;
        public UILabel lbRecommendedValueTitle;
        public UIWidget wdtAcceptChallengeButton;

        /// <summary>
        /// Maps each attribute to its icon's sprite name. An attribute missing from this map would
        /// throw when its row is filled.
        /// </summary>
        static readonly Dictionary<BowAttributeCode,string> BowAttributeIconSpriteMapper = new Dictionary<BowAttributeCode, string>{
            {BowAttributeCode.BowSight, "img_icon_bowsight"},
            {BowAttributeCode.Flashlight, "img_bow_attribute"},
            {BowAttributeCode.Power, "img_icon_power"},
            {BowAttributeCode.QuiverCapacity, "img_icon_capacity"},
            {BowAttributeCode.Stability, "img_icon_stability"}};

        Mission mission;

        public void SetMission(Mission mission)
        {
            this.mission = mission;
        }

        void OnEnable()
        {
            Init();
        }

        /// <summary>
        /// Only storyline missions show the accept-challenge button. Trophy series title the column
        /// "Required" and all other series use "Recommended".
        /// </summary>
        void Init()
        {
            if (mission.Series.Type == SeriesType.HuntingSeries)
                wdtAcceptChallengeButton.gameObject.SetActive(true);
            else
                wdtAcceptChallengeButton.gameObject.SetActive(false);
            if(mission.Series.Type == SeriesType.TrophySeries)
                lbRecommendedValueTitle.text = Localization.Get("Required").ToUpper();
            else
                lbRecommendedValueTitle.text = Localization.Get("Recommended").ToUpper();
            
            ShowMissionRecommendedGears();
            
            
            lbBringItOn.text = lbBringItOn.text.ToUpper();
        }

        /// <summary>
        /// Hides every row first, then fills rows from slot 0 upward only for attributes the bow
        /// falls short on, so met attributes leave no gaps. Example: the mission recommends Power 5
        /// and Stability 3, and the bow has Power 6 and Stability 2, so only Stability is shown, in
        /// slot 0.
        /// </summary>
        void ShowMissionRecommendedGears()
        {
            var bow = Loadout.Instance.CurrentBow;
            foreach(var widget in wdtRecommendedGears)
            {
                widget.gameObject.SetActive(false);
            }
            var dicRecommendedGears = mission.GetRecommendedGears();
            int index = 0;
            foreach(var pair in dicRecommendedGears)
            {
                var attributeValue = bow.GetAttributeValue(pair.Key);
                if(pair.Value.CompareTo(attributeValue) > 0)
                {
                    wdtRecommendedGears[index].gameObject.SetActive(true);
                    sprtRecommendedGearIcon[index].spriteName = BowAttributeIconSpriteMapper[pair.Key];
                    lbRecommendedValues[index].text = pair.Value.ToString();
                    lbCurrentValues[index].text = bow.GetAttributeValue(pair.Key).ToString();
                    lbGearName[index].text = Localization.Get(pair.Key.Id.ToUpper()).ToUpper();
                    index++;
                }
            }
        }

        /// <summary>
        /// Maps each attribute Id to its recommended value, as text, for every attribute still
        /// below its recommendation.
        /// </summary>
        Dictionary<string, string> GetNonUpgradedGears()
        {
            var dicRecommendedGears = mission.GetRecommendedGears();
            var dic = new Dictionary<string, string>();
            foreach(var pair in dicRecommendedGears)
            {
                var attributeValue = Loadout.Instance.CurrentBow.GetAttributeValue(pair.Key);
                if(attributeValue.CompareTo(pair.Value) < 0)
                {
                    dic.Add(pair.Key.Id, pair.Value.ToString());
                }
            }
            return dic;
        }

        /// <summary>
        /// GameManager prepares the mission before the acceptance is broadcast together with the
        /// unmet gears.
        /// </summary>
        void OnButtonAcceptChallengePress()
        {
            gameObject.SetActive(false);
            UnityPersistentSingleton<GameManager>.Instance.PrepareMission(mission);
            var dic = GetNonUpgradedGears();
            Messenger.Broadcast("ChallengeAccepted", mission, dic);
        }

        void OnBtnDismissPress()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Preselects the first unmet attribute in the dictionary's enumeration order. If every
        /// attribute is met, selectedAttributeCode keeps whatever value it held before.
        /// </summary>
        void OnButtonUpgradePress()
        {
            gameObject.SetActive(false);
            var bow = Loadout.Instance.CurrentBow;
            var dicRecommendedGears = mission.GetRecommendedGears();
            var uiUpgradeScreenController = UnityPersistentSingleton<UIRootController>.Instance.panUpgradeScreen.GetComponent<UIUpgradeScreenController>();
            uiUpgradeScreenController.EnableRecommendedGearForQuest(mission);
            foreach(var pair in dicRecommendedGears)
            {
                var attributeValue = bow.GetAttributeValue(pair.Key);
                if(pair.Value.CompareTo(attributeValue) > 0)
                {
                    uiUpgradeScreenController.selectedAttributeCode = pair.Key;
                    break;
                }
            }
            Cynora.GUI.nGUI.UIWindow.Show(UnityPersistentSingleton<UIRootController>.Instance.panUpgradeScreen);
        }
    }
}
