/*
 * Int wrapper that compares only with another exact IntBackedValue by subtracting the two values.
 */
using System;
using UnityEngine;

namespace Cynora.Types {
	public class IntBackedValue : BaseValue {
		protected int value;

		public IntBackedValue( int value ) {
			this.value = value;
		}

		public override string ToString() {
			return value.ToString();
		}

		public override int CompareTo( BaseValue other ) {
			if ( other.GetType() != typeof( IntBackedValue ) ) {
				throw new InvalidOperationException();
			}

			IntBackedValue intBackedValue = ( IntBackedValue )other;

			// The sign of the difference gives the order; 3 compared with 7 returns -4.
			return ( this.value - intBackedValue.value );
		}
	}
}
