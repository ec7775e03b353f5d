/*
 * Creates a supply stack whose prefab depends on its height. The region mapping holds a
 * supply-stack table keyed by height. The matching asset is loaded from the props bundle and
 * instantiated at a marker's position and rotation.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SupplyStackPropFactory : PropFactoryBase {

		public SupplyStackPropFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) { }

		public GameObject CreateStack(RegionData region, int stackHeight, Transform t) {
			GameObject prefab = GetPrefab(region, stackHeight);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetPrefab(RegionData region, int stackHeight) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[region.Id];
			IDictionary<string, object> prefabs = regionPrefabsData[PropType.SupplyStack.Id] as IDictionary<string, object>;
			string key = BuildStackKey(stackHeight);
			
			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Props);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(prefabs[key] as string);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);

			return prefab;
		}

		/// <summary>
		/// Height 3 gives supply-stack-3, so the mapping needs a key for every height a mission can
		/// request; the assembler skips heights of 0 or less before calling.
		/// </summary>
		private static string BuildStackKey(int stackHeight) {
			return string.Format("{0}-{1}", PropType.SupplyStack.Id, stackHeight);
		}

	}
}
