/*
 * Lazily created singleton that, on first Instance access, reads icon JSON from Resources. For
 * each of six bow component kinds it stores a list of icon paths in file order, one loader per
 * JSON array, each copying its array into a new list. GetComponentIconPath indexes that list
 * directly by level, so levels are zero-based and the file is read only once for the life of the
 * instance.
 */
namespace Cynora.ProjectZ
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class BowComponentIconsManager
    {
        private const string BOW_COMPONENT_ICONS_FILE_PATH = "Data/UI/BowComponentIcons";
        private static BowComponentIconsManager instance;
        /// <summary>
        /// Filled only while constructing; nothing shown changes it afterwards.
        /// </summary>
        private Dictionary<BowComponentCode, List<string>> componentIconPaths = new Dictionary<BowComponentCode, List<string>>();

        private BowComponentIconsManager()
        {
            LoadIcons();
        }

        public static BowComponentIconsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BowComponentIconsManager();
                }
                return instance;
            }
        }

        public string GetComponentIconPath(BowComponentCode componentCode, int level)
        {
            // Nothing is checked here: an unloaded code throws KeyNotFoundException, and a level
            // outside 0 to Count - 1 throws ArgumentOutOfRangeException. A list of five paths
            // serves levels 0 to 4.
            return componentIconPaths[componentCode][level];
        }

        private void LoadIcons()
        {
            string json = Resources.Load<TextAsset>(BOW_COMPONENT_ICONS_FILE_PATH).text;
            Hashtable icons = MiniJSON.jsonDecode(json) as Hashtable;
            // A missing array key passes null and that loader's foreach throws, failing the
            // constructor. Because instance is assigned only after the constructor returns, the
            // next Instance read tries the load again.
            LoadBowSightIcons(icons["bowSight"] as ArrayList);
            LoadBowStringIcons(icons["bowString"] as ArrayList);
            LoadDrawWeightsIcons(icons["drawWeights"] as ArrayList);
            LoadGripIcons(icons["grip"] as ArrayList);
            LoadNockIcons(icons["nock"] as ArrayList);
            LoadQuiverIcons(icons["quiver"] as ArrayList);
        }

        private void LoadBowSightIcons(ArrayList bowSightIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowSightIcons)
            {
                // The as cast turns a non-string element into a null entry instead of throwing.
                icons.Add(icon as string);
            }
            // Dictionary.Add throws on a duplicate key; LoadIcons adds each code exactly once.
            componentIconPaths.Add(BowComponentCode.BowSight, icons);
        }

        private void LoadBowStringIcons(ArrayList bowStringIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowStringIcons)
            {
                icons.Add(icon as string);
            }
            componentIconPaths.Add(BowComponentCode.BowString, icons);
        }

        private void LoadDrawWeightsIcons(ArrayList bowDrawWeightsIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowDrawWeightsIcons)
            {
                icons.Add(icon as string);
            }
            componentIconPaths.Add(BowComponentCode.DrawWeight, icons);
        }

        private void LoadGripIcons(ArrayList bowGripIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowGripIcons)
            {
                icons.Add(icon as string);
            }
            componentIconPaths.Add(BowComponentCode.Grip, icons);
        }

        private void LoadNockIcons(ArrayList bowNockIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowNockIcons)
            {
                icons.Add(icon as string);
            }
            componentIconPaths.Add(BowComponentCode.Nock, icons);
        }

        private void LoadQuiverIcons(ArrayList bowQuiverIcons)
        {
            List<string> icons = new List<string>();
            foreach (object icon in bowQuiverIcons)
            {
                icons.Add(icon as string);
            }
            componentIconPaths.Add(BowComponentCode.Quiver, icons);
        }
    }
}
