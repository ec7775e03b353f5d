/*
 * Measures game time (Time.time) that can be paused: paused stretches never count toward
 * ElapsedTime.
 */
using UnityEngine;

namespace Cynora.Utils {
	public class Stopwatch {
		private bool started;
		private float startTime;
		private float pausedAt;
		private float pausedTotal;

		public bool Paused { get; private set; }

		public float ElapsedTime {
			get {
				if (!started) {
					return 0f;
				}
				float now = Paused ? pausedAt : Time.time;
				return now - startTime - pausedTotal;
			}
		}

		/// <summary>
		/// Starts (or restarts) counting, with ElapsedTime beginning at the given value.
		/// </summary>
		public void Start(float startTime = 0f) {
			this.startTime = Time.time - startTime;
			pausedTotal = 0f;
			Paused = false;
			started = true;
		}

		public void Pause() {
			if (Paused) {
				return;
			}
			pausedAt = Time.time;
			Paused = true;
		}

		public void Resume() {
			if (!Paused) {
				return;
			}
			pausedTotal += Time.time - pausedAt;
			Paused = false;
		}
	}
}
