/*
 * Float wrapper that compares only with another exact FloatBackedValue and treats approximately
 * equal values as equal.
 */
using System;
using UnityEngine;

namespace Cynora.Types {
	public class FloatBackedValue : BaseValue {
		protected float value;

		public FloatBackedValue( float value ) {
			this.value = value;
		}

		public override string ToString() {
			return value.ToString();
		}

		public override int CompareTo( BaseValue other ) {
			// Exact type match is required, so a subclass instance on either side throws
			// InvalidOperationException.
			if ( other.GetType() != typeof( FloatBackedValue ) ) {
				throw new InvalidOperationException();
			}

			FloatBackedValue floatBackedValue = ( FloatBackedValue )other;

			// Values within Mathf.Approximately give 0 before the ordinary float comparison runs.
			if ( Mathf.Approximately( this.value, floatBackedValue.value ) ) {
				return 0;
			}

			return this.value.CompareTo( floatBackedValue.value );
		}
	}
}
