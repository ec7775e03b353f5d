/*
 * Creates a refugee at a marker's position and rotation, with the prefab chosen at random from the
 * region's refugee entries. The mapping for the mission's region holds a list of tables, each with
 * a path to a prefab in the characters bundle. The bundle reference is held only while that prefab
 * loads.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class RefugeeFactory : CharacterFactoryBase {

		public RefugeeFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) {}

		public GameObject CreateRefugee(Mission quest, Transform t) {
			GameObject prefab = GetPrefab(quest);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetPrefab(Mission quest) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[quest.Region.Id];
			ArrayList list = regionPrefabsData[CharacterType.Refugee.Id] as ArrayList;
			string prefabPath = SelectRandomPrefabPath(list);

			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Characters);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(prefabPath);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);

			return prefab;
		}

		private static string SelectRandomPrefabPath(ArrayList list) {
			// This is a uniform pick, because the int overload of Random.Range excludes
			// list.Count; the list needs at least one entry.
			Hashtable prefabEntry = list[Random.Range(0, list.Count)] as Hashtable;
			return prefabEntry["path"] as string;
		}

	}
}
