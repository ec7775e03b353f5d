/*
 * Wraps a bow sight's pin count as a ranged integer built from a config table's min and max.
 * UpgradePins sets the current value.
 */
using System.Collections;
using Cynora.Helpers;
using Cynora.Persistence;
using Cynora.Types.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public struct BowSight {
		private RangedType<int> pins;
		
		public BowSight( Hashtable bowSightData ) : this() {
			Hashtable pinsTable = bowSightData["pins"] as Hashtable;
			// These unboxing casts need the table to hold boxed ints; any other numeric type
			// throws InvalidCastException.
			int pinsMin = (int)pinsTable["min"];
			int pinsMax = (int)pinsTable["max"];
			
			Pins = new RangedType<int>( pinsMin, pinsMax );
		}
		
		public RangedType<int> Pins {
			get { return pins; }
			private set { pins = value; }
		}
		
		public void UpgradePins( int newPins ) {
			pins.Current = newPins;
		}
	}
}
