/*
 * IPersistentStore over the engine's PlayerPrefs: bools are kept as 0/1 ints and dates as their
 * ticks written as text.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Cynora.Persistence {
	/// <summary>
	/// Bools and ints share PlayerPrefs' int slots, so GetInt on a bool key reads 0 or 1, and
	/// GetBool treats any non-zero int as true.
	/// </summary>
	public class PlayerPrefsPersistentStore : IPersistentStore {
		public bool GetBool(string key, bool defaultValue = false) {
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public int GetInt(string key, int defaultValue = 0) {
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public float GetFloat(string key, float defaultValue = 0) {
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public string GetString(string key, string defaultValue = "") {
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public DateTime GetDate(string key, DateTime defaultValue = default(DateTime)) {
			long ticks;
			// A missing key gives an empty string, which fails to parse, so defaultValue is
			// returned; the invariant culture on both sides keeps the text round-trippable.
			if (!long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)) {
				return defaultValue;
			}
			return new DateTime(ticks);
		}

		public void SetBool(string key, bool value) {
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public void SetInt(string key, int value) {
			PlayerPrefs.SetInt(key, value);
		}

		public void SetFloat(string key, float value) {
			PlayerPrefs.SetFloat(key, value);
		}

		public void SetString(string key, string value) {
			PlayerPrefs.SetString(key, value);
		}

		/// <summary>
		/// Only the ticks are kept, not the Kind, so the date read back by GetDate has an
		/// unspecified kind.
		/// </summary>
		public void SetDate(string key, DateTime value) {
			PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
		}

		public void DeleteAll() {
			PlayerPrefs.DeleteAll();
		}

		public void DeleteKey(string key) {
			PlayerPrefs.DeleteKey(key);
		}

		public bool HasKey(string key) {
			return PlayerPrefs.HasKey(key);
		}

		/// <summary>
		/// The setters above only change the values in memory; this call writes them out.
		/// </summary>
		public void Save() {
			PlayerPrefs.Save();
		}
	}
}
