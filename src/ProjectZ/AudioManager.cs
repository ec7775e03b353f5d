/*
 * The game's audio, over every audio source in the scenes: Stop silences them all, UnmuteAudio
 * unmutes them.
 */
using UnityEngine;
using Cynora.Behaviours;

namespace Cynora.ProjectZ {
	public class AudioManager : UnityPersistentSingleton<AudioManager> {
		public void Stop() {
			foreach (AudioSource source in FindObjectsOfType<AudioSource>()) {
				source.Stop();
			}
		}

		public void UnmuteAudio() {
			foreach (AudioSource source in FindObjectsOfType<AudioSource>()) {
				source.mute = false;
			}
		}
	}
}
