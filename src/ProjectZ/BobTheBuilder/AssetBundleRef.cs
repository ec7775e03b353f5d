/*
 * Reference-counted handle over one engine asset bundle, loaded from the file named after its id.
 * The UIScenes bundle holds scenes, the others assets.
 */
using UnityEngine;

namespace Cynora.ProjectZ.BobTheBuilder {
	public class AssetBundleRef : IAssetBundleRef {
		private AssetBundle assetBundle;

		public AssetBundleRef(AssetBundleId bundleId) {
			BundleId = bundleId;
			BundleType = bundleId == AssetBundleId.UIScenes ? AssetBundleType.Scenes : AssetBundleType.Assets;
			assetBundle = AssetBundle.LoadFromFile(bundleId.ToString());
		}

		public AssetBundleId BundleId { get; private set; }

		public AssetBundleType BundleType { get; private set; }

		public int ReferenceCount { get; private set; }

		public bool Pinned { get; private set; }

		public int IncrementReferenceCount() {
			return ++ReferenceCount;
		}

		public int DecrementReferenceCount() {
			return --ReferenceCount;
		}

		public T LoadAsset<T>(string path) where T : Object {
			return assetBundle.LoadAsset<T>(path);
		}

		public void UnloadAllAssets(bool unloadAllLoadedObjects) {
			assetBundle.Unload(unloadAllLoadedObjects);
		}

		public AsyncOperation LoadSceneAsync(string sceneName) {
			return Application.LoadLevelAsync(sceneName);
		}
	}
}
