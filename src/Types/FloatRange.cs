/*
 * Serializable float range whose bounds may be in either order, with interpolation, random
 * sampling and an inclusive membership test.
 */
using System;
using UnityEngine;

namespace Cynora.Types {
	[Serializable]
	public class FloatRange {
		public float start;
		public float end;

		public FloatRange(float start, float end) {
			this.start = start;
			this.end = end;
		}

		public float Difference {
			get {
				return this.end - this.start;
			}
		}
		
		public bool IsInRange(float value) {
			return FloatRange.IsInRange(this.start, this.end, value);
		}

		public float Lerp(float t) {
			return Mathf.Lerp(this.start, this.end, t);
		}

		public float InverseLerp(float value) {
			return Mathf.InverseLerp(this.start, this.end, value);
		}

		public float Random() {
			// The float overload of Random.Range can return either bound.
			return UnityEngine.Random.Range(this.start, this.end);
		}

		/// <summary>
		/// Either order of bounds works; start 5 and end 2 accept 3.5, and both endpoints count as
		/// inside.
		/// </summary>
		public static bool IsInRange(float start, float end, float value) {
			if(start < end) {
				return value >= start && value <= end;
			}
			else {
				return value <= start && value >= end;
			}
		}
	}
}
