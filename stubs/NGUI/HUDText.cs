/*
 * Stand-in for the HUD Text kit's HUDText: floating texts. Each added text is shown for its stay
 * duration of game time. Stand-in only: Shown lists the texts showing now (tests).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour {
	class Entry {
		public string text;
		public float until;
	}

	List<Entry> entries = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration, float size) {
		Entry entry = new Entry();
		entry.text = Convert.ToString(obj);
		entry.until = Time.time + stayDuration;
		entries.Add(entry);
	}

	public IList<string> Shown {
		get {
			entries.RemoveAll(e => Time.time >= e.until);
			return entries.ConvertAll(e => e.text);
		}
	}
}
