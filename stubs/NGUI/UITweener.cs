/*
 * Stand-in for NGUI's UITweener: the base of the tweens. PlayForward sets the end value once
 * `delay` seconds of game time have passed (no in-between frames); ResetToBeginning sets the
 * start value and restarts the wait.
 */
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float delay;

	bool playing;
	float startTime;

	public void PlayForward() {
		playing = true;
		startTime = Time.time + delay;
		enabled = true;
	}

	public void ResetToBeginning() {
		startTime = Time.time + delay;
		SetValue(false);
	}

	void Update() {
		if (playing && Time.time >= startTime) {
			playing = false;
			SetValue(true);
		}
	}

	protected abstract void SetValue(bool atEnd);
}
