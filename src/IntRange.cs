/*
 * Inclusive integer range whose bounds may be given in either order, with interpolation and random
 * sampling between them.
 */
using System;
using UnityEngine;

[Serializable]
public class IntRange {
	public int start;
	public int end;
	
	public IntRange(int start, int end) {
		this.start = start;
		this.end = end;
	}
	
	public int Difference {
		get {
			return this.end - this.start;
		}
	}
	
	/// <summary>
	/// Reversed bounds are accepted, so new IntRange(5, 2).IsInRange(3) is true.
	/// </summary>
	public bool IsInRange(int value) {
		if(start < end) {
			return value >= start && value <= end;
		}
		else {
			return value <= start && value >= end;
		}
	}
	
	public int Lerp(float t) {
		// The interpolated float is rounded to the nearest int; start 0, end 3 and t 0.5 give 1.5,
		// which rounds to 2.
		return Mathf.RoundToInt(Mathf.Lerp(this.start, this.end, t));
	}
	
	public float InverseLerp(int value) {
		return Mathf.InverseLerp(this.start, this.end, value);
	}
	
	public int Random() {
		// The int overload of Random.Range excludes its maximum, so adding 1 makes end reachable;
		// 1 to 3 yields 1, 2 or 3.
		return UnityEngine.Random.Range(this.start, this.end + 1);
	}
	
	public static bool IsInRange(int start, int end, int value) {
		return new IntRange(start, end).IsInRange(value);
	}
}
