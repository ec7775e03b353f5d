/*
 * Creates the survivor character for a mission, with a separate prefab for tutorial missions. The
 * lookup key is the survivor type's Id, with -tutorial appended when the mission's series is the
 * tutorial series. The asset is loaded from the characters bundle using the mapping of the
 * mission's region.
 */
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SurvivorFactory : CharacterFactoryBase {

		public SurvivorFactory(IDictionary<string, IDictionary<string, object>> prefabsData) : base(prefabsData) { }

		public GameObject CreateSurvivor(Mission quest, Transform t) {
			GameObject prefab = GetPrefab(quest);
			return Object.Instantiate(prefab, t.position, t.rotation) as GameObject;
		}

		private GameObject GetPrefab(Mission quest) {
			IDictionary<string, object> regionPrefabsData = PrefabsData[quest.Region.Id];
			string key = BuildKey(quest);

			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef(AssetBundleId.Characters);
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>(regionPrefabsData[key] as string);
			Wendy.Instance.ReleaseAssetBundleRef(assetBundleRef);

			return prefab;
		}

		/// <summary>
		/// If the survivor Id were X, a tutorial mission would look up X-tutorial and every other
		/// mission would look up X.
		/// </summary>
		private static string BuildKey(Mission quest) {
			if (IsTutorialQuest(quest)) {
				return string.Format("{0}-tutorial", CharacterType.Survivor.Id);
			}
			return CharacterType.Survivor.Id;
		}

		private static bool IsTutorialQuest(Mission quest) {
			return quest.Series.Type.Equals(SeriesType.TutorialSeries);
		}

	}
}
