/*
 * Hands out shared references to the asset bundles. The first GetAssetBundleRef of a bundle loads
 * it; each call counts one more user, each release one less, and the bundle is unloaded (keeping
 * the objects already taken from it) when no user is left, unless it is pinned.
 */
using Cynora.Behaviours;

using System.Collections.Generic;

namespace Cynora.ProjectZ.BobTheBuilder {
	public class Wendy : UnityPersistentSingleton<Wendy> {
		private Dictionary<AssetBundleId, IAssetBundleRef> loadedBundles = new Dictionary<AssetBundleId, IAssetBundleRef>();

		public IAssetBundleRef GetAssetBundleRef(AssetBundleId assetBundleId) {
			IAssetBundleRef assetBundleRef;
			if (!loadedBundles.TryGetValue(assetBundleId, out assetBundleRef)) {
				assetBundleRef = new AssetBundleRef(assetBundleId);
				loadedBundles[assetBundleId] = assetBundleRef;
			}
			assetBundleRef.IncrementReferenceCount();
			return assetBundleRef;
		}

		public void ReleaseAssetBundleRef(IAssetBundleRef assetBundleRef) {
			if (assetBundleRef.DecrementReferenceCount() == 0 && !assetBundleRef.Pinned) {
				assetBundleRef.UnloadAllAssets(false);
				loadedBundles.Remove(assetBundleRef.BundleId);
			}
		}
	}
}
