/*
 * A power-ups pack sold for real money: a store item that holds units of each power-up. A unit
 * count missing from the data is 0.
 */
using System;
using System.Collections;
using Cynora.IAP;

namespace Cynora.ProjectZ.IAP {
	public class PowerupsPack : IAPItem {
		public PowerupsPack(Hashtable data) : base(data) {
			BulletTimeUnits = Convert.ToUInt32(data["bulletTimeUnits"]);
			FatalArrowUnits = Convert.ToUInt32(data["fatalArrowUnits"]);
			RadarUnits = Convert.ToUInt32(data["radarUnits"]);
		}

		public uint BulletTimeUnits { get; private set; }

		public uint FatalArrowUnits { get; private set; }

		public uint RadarUnits { get; private set; }
	}
}
