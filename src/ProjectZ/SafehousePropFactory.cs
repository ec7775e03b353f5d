/*
 * Creates the region's safehouse prop at a marker's position and rotation. The region mapping
 * stores a single asset name under the safehouse key, so no random choice is made. The asset comes
 * from the props bundle, and the bundle reference is released before the prefab is instantiated.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SafehousePropFactory : PropFactoryBase {

		public SafehousePropFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) { }

		public GameObject CreateSafehouse(RegionData region, Transform t) {
			GameObject prefab = GetPrefab(region);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetPrefab(RegionData region) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[region.Id];
			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Props);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(regionPrefabsData[PropType.Safehouse.Id] as string);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);
			return prefab;
		}

	}
}
