/*
 * Loads every region's character prefab mapping once and hands out character factories that share
 * it, as PropFactories does for props. RegionManager must already know all regions before the
 * first access.
 */
using Cynora.Helpers;
using Cynora.Utils;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class CharacterFactories {
		private IDictionary<string, IDictionary<string, object>> characterPrefabsData = new Dictionary<string, IDictionary<string, object>>();

		private CharacterFactories() {
			foreach (RegionData region in RegionManager.Instance.GetAllRegions()) {
				// Region Number 2 gives Data/PrefabMappings/Characters/city-2-character-prefab-mappings.
				string fileName = string.Format("city-{0}-character-prefab-mappings", region.Number);
				string JSONText = Resources.Load<TextAsset>(FileSystemHelper.Combine("Data", "PrefabMappings", "Characters", fileName)).text;
				characterPrefabsData[region.Id] = DictionaryUtils.HashtableToObjectDictionary(MiniJSON.jsonDecode(JSONText) as Hashtable);
			}
		}

		private static CharacterFactories instance = null;
		public static CharacterFactories Instance { get { if (instance == null) { instance = new CharacterFactories(); } return instance; } }

		public SurvivorFactory GetSurvivorFactory() {
			return new SurvivorFactory(characterPrefabsData);
		}

		public ScientistFactory GetScientistFactory() {
			return new ScientistFactory(characterPrefabsData);
		}

		public SupplyCollectorFactory GetSupplyCollectorFactory() {
			return new SupplyCollectorFactory(characterPrefabsData);
		}

		public RefugeeFactory GetRefugeeFactory() {
			return new RefugeeFactory(characterPrefabsData);
		}
	}
}
