/*
 * Reference-counted handle to an asset bundle with a pin flag. It loads assets by path, loads
 * scenes asynchronously and can unload all assets.
 */
using UnityEngine;

namespace Cynora.ProjectZ.BobTheBuilder {
	public interface IAssetBundleRef {
		AssetBundleId BundleId { get; }

		AssetBundleType BundleType { get; }

		int ReferenceCount { get; }

		bool Pinned { get; }

		int IncrementReferenceCount();

		int DecrementReferenceCount();

		T LoadAsset<T>(string path) where T : UnityEngine.Object;

		void UnloadAllAssets(bool unloadAllLoadedObjects);

		AsyncOperation LoadSceneAsync(string sceneName);
	}
}
