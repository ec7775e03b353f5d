/*
 * Stand-in for the engine's AssetBundle. The host registers what the bundles would hold with
 * AssetBundle.Register (stand-in only); every bundle serves those assets by name. A name nobody
 * registered gives a blank GameObject named after the asset (missing art). Registered
 * GameObjects leave the world: like prefabs they are only copied, never found or stepped.
 */
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class AssetBundle : Object {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string assetName, Object asset) {
			if (asset is GameObject go) {
				if ((object)go.transform.parentRef != null) {
					go.transform.parentRef.children.Remove(go.transform);
					go.transform.parentRef = null;
				}
				Host.RemoveFromWorld(go);
			}
			assets[assetName] = asset;
		}

		public static AssetBundle LoadFromFile(string path) {
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileNameWithoutExtension(path);
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object {
			if (!assets.TryGetValue(name, out Object asset) || IsNull(asset)) {
				if (!typeof(T).IsAssignableFrom(typeof(GameObject))) {
					return null;
				}
				asset = new GameObject(Path.GetFileNameWithoutExtension(name), false);
				assets[name] = asset;
			}
			return asset as T;
		}

		// The assets stay registered for the next bundle: a bundle holds nothing of its own.
		public void Unload(bool unloadAllLoadedObjects) {
		}
	}
}
