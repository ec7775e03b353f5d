/*
 * Loads every region's prop prefab mapping once and hands out prop factories that share it. On
 * first access to Instance, it reads each region's mapping JSON from Resources, decodes it with
 * MiniJSON and stores it under the region Id. Every Get...Factory call returns a new factory over
 * that same dictionary. RegionManager must already know all regions before the first access.
 */
using Cynora.Helpers;
using Cynora.Utils;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class PropFactories {
		private IDictionary<string, IDictionary<string, object>> propPrefabsData = new Dictionary<string, IDictionary<string, object>>();

		private PropFactories() {
			PopulatePrefabsData();
		}

		#region singleton

		private static PropFactories instance = null;
		/// <summary>
		/// Created lazily, so the first access pays for loading and decoding every region's mapping
		/// file.
		/// </summary>
		public static PropFactories Instance { get { if (instance == null) { instance = new PropFactories(); } return instance; } }

		#endregion

		private void PopulatePrefabsData() {
			foreach (RegionData region in RegionManager.Instance.GetAllRegions()) {
				string mappingFilePath = GetMappingsFilePath(region);
				string JSONText = Resources.Load<TextAsset>(mappingFilePath).text;
				IDictionary<string, object> prefabData = DictionaryUtils.HashtableToObjectDictionary(MiniJSON.jsonDecode(JSONText) as Hashtable);
				propPrefabsData[region.Id] = prefabData;
			}
		}

		public SupplyStackPropFactory GetSupplyStackFactory() {
			return new SupplyStackPropFactory(propPrefabsData);
		}

		public DeadZombiePropFactory GetDeadZombieFactory() {
			return new DeadZombiePropFactory(propPrefabsData);
		}

		public SafehousePropFactory GetSafehouseFactory() {
			return new SafehousePropFactory(propPrefabsData);
		}

		private static string GetMappingsFilePath(RegionData region) {
			// Region Number 2 gives city-2-prop-prefab-mappings, combined under Data,
			// PrefabMappings and Props; Resources paths are given without a file extension.
			string fileName = string.Format("city-{0}-prop-prefab-mappings", region.Number);
			return FileSystemHelper.Combine("Data", "PrefabMappings", "Props", fileName);
		}

	}
}
