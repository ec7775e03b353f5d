/*
 * Spawns a dead-zombie prop for a region at a marker's position and rotation, with the prefab
 * picked at random. The region's prop mapping holds a dead-zombie table with numbered keys. One
 * key is drawn at random, and its asset name is loaded from the props bundle before the prop is
 * instantiated.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class DeadZombiePropFactory : PropFactoryBase {

		public DeadZombiePropFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) { }

		public GameObject CreateDeadZombie(RegionData region, Transform t) {
			GameObject prefab = GetRandomPrefab(region);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetRandomPrefab(RegionData region) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[region.Id];
			IDictionary<string, object> prefabs = regionPrefabsData[PropType.DeadZombie.Id] as IDictionary<string, object>;
			// Random.Range with int bounds excludes the upper bound, so index 0..Count-1 becomes
			// keys dead-zombie-1..dead-zombie-Count; the table's keys must run from 1 with no
			// gaps.
			string key = BuildKey(Random.Range(0, prefabs.Count));

			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Props);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(prefabs[key] as string);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);

			return prefab;
		}

		private static string BuildKey(int index) {
			return string.Format("{0}-{1}", PropType.DeadZombie.Id, index + 1);
		}

	}
}
