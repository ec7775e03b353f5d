/*
 * Stand-in for the engine's Resources and TextAsset: Load<TextAsset>("A/b") reads
 * <AppContext.BaseDirectory>/Resources/A/b.<any extension>; null when there is no such file.
 */
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			// Any T that a TextAsset can't be assigned to gives null here, while Unity loads an
			// asset of that type.
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) {
				return null;
			}
			string relative = path.Replace('/', Path.DirectorySeparatorChar);
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(relative));
			string name = Path.GetFileName(relative);
			if (!Directory.Exists(dir)) {
				return null;
			}
			string file = Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
			if (file == null) {
				return null;
			}
			TextAsset asset = new TextAsset { text = File.ReadAllText(file) };
			asset.name = name;
			return asset as T;
		}

		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation(true);
		}
	}
}
