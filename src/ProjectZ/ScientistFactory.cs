/*
 * Creates the region's scientist at a marker's position and rotation. The region mapping holds one
 * asset name under the scientist type's Id. That asset is loaded from the characters bundle, the
 * bundle reference is released right after the load, and the prefab is then instantiated.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ScientistFactory : CharacterFactoryBase {

		public ScientistFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) { }

		public GameObject CreateScientist(RegionData region, Transform t) {
			GameObject prefab = GetPrefab(region);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetPrefab(RegionData region) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[region.Id];
			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Characters);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(regionPrefabsData[CharacterType.Scientist.Id] as string);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);
			return prefab;
		}

	}
}
