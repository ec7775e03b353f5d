/*
 * Axis-aligned box, stored as a center and three extents, that can test whether a point lies
 * inside it.
 */
using System;
using UnityEngine;

namespace Cynora.Geometry {
	[Serializable]
	public struct Cuboid {
		private Vector3 center;
		private float length;
		private float width;
		private float height;

		public Cuboid(Vector3 center, float length, float width, float height) {
			this.center = center;
			this.length = length;
			this.width = width;
			this.height = height;
		}
		
		public Vector3 Center {
			get {
				return this.center;
			}
			set {
				this.center = value;
			}
		}
		
		public float Length {
			get {
				return this.length;
			}
			set {
				this.length = value;
			}
		}
		
		public float Width {
			get {
				return this.width;
			}
			set {
				this.width = value;
			}
		}
		
		public float Height {
			get {
				return this.height;
			}
			set {
				this.height = value;
			}
		}
		
		/// <summary>
		/// Length runs along x, height along y and width along z, each split evenly around the
		/// center; for example, a center of (0,0,0) with length 4 gives x bounds of -2 to 2.
		/// </summary>
		public bool Contains(Vector3 point) {
			float lengthDivBy2 = this.length / 2.0f;
			float widthDivBy2 = this.width / 2.0f;
			float heightDivBy2 = this.height / 2.0f;
			
			float fromX = this.center.x - lengthDivBy2;
			float toX = this.center.x + lengthDivBy2;
			float fromY = this.center.y - heightDivBy2;
			float toY = this.center.y + heightDivBy2;
			float fromZ = this.center.z - widthDivBy2;
			float toZ = this.center.z + widthDivBy2;
			
			// All three axes must pass, and a point exactly on a face counts as inside.
			return IsInRange(point.x, fromX, toX) && 
				IsInRange(point.y, fromY, toY) && 
					IsInRange(point.z, fromZ, toZ);
		}
		
		/// <summary>
		/// Inclusive range test that also accepts values within Mathf.Approximately of either
		/// bound, so float rounding at an edge does not reject a point.
		/// </summary>
		static bool IsInRange(float value, float min, float max) {
			return 	(value >= min && value <= max) ||
					Mathf.Approximately(value, min) || 
					Mathf.Approximately(value, max);
		}
	}
}
