/*
 * Creates a mission's zombies and keeps the ones still alive. SpawnZombie instantiates the asset
 * of the characters bundle named by the zombie type's id and tells the zombie its type. Reading
 * AliveZombies drops the zombies that died or were destroyed since.
 */
using System.Collections.Generic;
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class ZombiePoolManager : UnityPersistentSingleton<ZombiePoolManager> {
		private List<GameObject> aliveZombies = new List<GameObject>();

		public List<GameObject> AliveZombies {
			get {
				aliveZombies.RemoveAll( zombie => zombie == null || !zombie.GetComponent<ZombieLegacyController>().Alive );
				return aliveZombies;
			}
		}

		public GameObject SpawnZombie( ZombieType zombieType, Vector3 position, Quaternion rotation ) {
			IAssetBundleRef assetBundleRef = Wendy.Instance.GetAssetBundleRef( AssetBundleId.Characters );
			GameObject prefab = assetBundleRef.LoadAsset<GameObject>( zombieType.Id );
			Wendy.Instance.ReleaseAssetBundleRef( assetBundleRef );

			GameObject zombie = Object.Instantiate( prefab, position, rotation ) as GameObject;
			zombie.GetComponent<ZombieLegacyController>().ZombieType = zombieType;
			aliveZombies.Add( zombie );
			return zombie;
		}
	}
}
