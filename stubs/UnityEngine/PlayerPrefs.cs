/*
 * Stand-in for the engine's PlayerPrefs: int, float and string values by key, kept in memory.
 * Stand-in only: when FilePath is set, the first use reads that file (JSON) and Save() writes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>
	/// Values live in one Store of three dictionaries. After FilePath is set, the next use loads
	/// that file once, or starts a new Store if the file is missing. Each setter first removes the
	/// key from all three dictionaries, so a key holds one type at a time.
	/// </summary>
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static string filePath;
		static bool loaded = true;

		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				loaded = false;
			}
		}

		static Store Prefs {
			get {
				if (!loaded) {
					loaded = true;
					store = filePath != null && File.Exists(filePath)
						? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) : new Store();
				}
				return store;
			}
		}

		static void Set<T>(Dictionary<string, T> values, string key, T value) {
			DeleteKey(key);
			values[key] = value;
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue) {
			return values.TryGetValue(key, out T value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(Prefs.Ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Prefs.Floats, key, value); }
		public static void SetString(string key, string value) { Set(Prefs.Strings, key, value); }
		public static int GetInt(string key, int defaultValue) { return Get(Prefs.Ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(Prefs.Floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(Prefs.Strings, key, defaultValue); }

		public static bool HasKey(string key) {
			return Prefs.Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			Prefs.Ints.Remove(key);
			store.Floats.Remove(key);
			store.Strings.Remove(key);
		}

		public static void DeleteAll() {
			loaded = true;
			store = new Store();
		}

		public static void Save() {
			if (filePath != null) {
				File.WriteAllText(filePath, JsonSerializer.Serialize(Prefs));
			}
		}
	}
}
