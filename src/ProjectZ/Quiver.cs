/*
 * Wraps a quiver's arrow capacity as a ranged integer built from a config table's min and max.
 * UpgradeCapacity sets the current value.
 */
using System.Collections;
using Cynora.Helpers;
using Cynora.Persistence;
using Cynora.Types.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public struct Quiver {
		private RangedType<int> capacity;
		
		public Quiver( Hashtable quiverData ) : this() {
			Hashtable capacityTable = quiverData["capacity"] as Hashtable;
			// These unboxing casts need the table to hold boxed ints; any other numeric type
			// throws InvalidCastException.
			int capacityMin = (int)capacityTable["min"];
			int capacityMax = (int)capacityTable["max"];
			
			Capacity = new RangedType<int>( capacityMin, capacityMax );
		}
		
		public RangedType<int> Capacity {
			get { return capacity; }
			private set { capacity = value; }
		}
		
		public void UpgradeCapacity( int newCapacity ) {
			capacity.Current = newCapacity;
		}
	}
}
