/*
 * A value kept within a minimum and a maximum. It starts at the minimum, and setting Current
 * clamps it into the range. Only comparable types can be ranged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cynora.Exceptions;

namespace Cynora.Types.Generic {
	public class RangedType<T> {
		private T current;

		public RangedType(T min, T max) {
			if (!typeof(IComparable<T>).IsAssignableFrom(typeof(T))) {
				throw new TypeArgumentException(string.Format("Cannot range values of type '{0}'", typeof(T)));
			}
			Minimum = min;
			Maximum = max;
			Current = min;
		}

		public T Minimum { get; private set; }

		public T Maximum { get; private set; }

		public T Current {
			get { return current; }
			set {
				Comparer<T> comparer = Comparer<T>.Default;
				if (comparer.Compare(value, Minimum) < 0) {
					current = Minimum;
				} else if (comparer.Compare(value, Maximum) > 0) {
					current = Maximum;
				} else {
					current = value;
				}
			}
		}

		/// <summary>
		/// Builds a range from a table's "min" and "max" entries; a missing entry takes the given
		/// default.
		/// </summary>
		public static RangedType<T> ExtractFromHashtable(Hashtable data, T defaultMin, T defaultMax) {
			T min = data.ContainsKey("min") ? (T)Convert.ChangeType(data["min"], typeof(T)) : defaultMin;
			T max = data.ContainsKey("max") ? (T)Convert.ChangeType(data["max"], typeof(T)) : defaultMax;
			return new RangedType<T>(min, max);
		}
	}
}
