/*
 * Stand-in for NGUI's Localization: texts by key from the TextAsset Resources/Localization, one
 * `KEY,Text` a line (split on the first comma; a literal \n in the text is a line break).
 * An unknown key gives the key back.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string> texts;

	public static string Get(string key) {
		if (texts == null) {
			Load();
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	static void Load() {
		texts = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) {
			return;
		}
		foreach (string line in asset.text.Split('\n')) {
			int comma = line.IndexOf(',');
			if (comma > 0) {
				texts[line.Substring(0, comma)] = line.Substring(comma + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
