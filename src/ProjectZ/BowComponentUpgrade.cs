/*
 * Parses one bow component upgrade level from a config table into flat fields: a name, a level, a
 * cost with its registered purchaseable, and speed-up build data. For each of five bow attributes
 * it also holds a changed flag and a delta. An attribute the table doesn't list keeps a false flag
 * and a zero delta.
 */
using System;
using System.Collections;
using Cynora.Helpers;

namespace Cynora.ProjectZ {
	public struct BowComponentUpgrade {
		public string Name;
		public int Level;
		public Cost Cost;
		public Purchaseable Purchaseable;
		public BowComponentSpeedupData BuildData;
		
		public bool PowerChanged;
		public bool StabilityChanged;
		public bool BowSightChanged;
		public bool CapacityChanged;
		public bool FlashLightChanged;
		
		public int PowerDelta;
		public float StabilityDelta;
		public int BowSightDelta;
		public int CapacityDelta;
		public int FlashLightDelta;
		
		public BowComponentUpgrade( Hashtable upgradeData ) {
			PowerChanged = false;
			StabilityChanged = false;
			BowSightChanged = false;
			CapacityChanged = false;
			FlashLightChanged = false;
			
			PowerDelta = 0;
			StabilityDelta = 0;
			BowSightDelta = 0;
			CapacityDelta = 0;
			FlashLightDelta = 0;
			
			Name = upgradeData["name"] as string;
			Level = Convert.ToInt32( upgradeData["level"] );
			
			ArrayList attributes = upgradeData["affectedAttributes"] as ArrayList;
			ArrayList values = upgradeData["upgradeValues"] as ArrayList;
			
			// affectedAttributes and upgradeValues are parallel lists: the value at index i
			// applies to the attribute at index i, so upgradeValues needs at least as many
			// entries. A repeated attribute keeps its last value.
			for( int i = 0; i < attributes.Count; i++ ) {
				string attributeId = attributes[i] as string;
				BowAttributeCode attrib = BowAttributeCode.GetAttribute( attributeId );
				
				if( attrib.Equals( BowAttributeCode.Power ) ) {
					PowerChanged = true;
					PowerDelta = Convert.ToInt32( values[i] );
				} else if( attrib.Equals( BowAttributeCode.Stability ) ) {
					StabilityChanged = true;
					StabilityDelta = Convert.ToSingle( values[i] );
				} else if( attrib.Equals( BowAttributeCode.BowSight ) ) {
					BowSightChanged = true;
					BowSightDelta = Convert.ToInt32( values[i] );
				} else if( attrib.Equals( BowAttributeCode.QuiverCapacity ) ) {
					CapacityChanged = true;
					CapacityDelta = Convert.ToInt32( values[i] );
				} else if( attrib.Equals( BowAttributeCode.Flashlight ) ) {
					FlashLightChanged = true;
					FlashLightDelta = Convert.ToInt32( values[i] );
				} else {
					// An unrecognised attribute is logged and skipped, and the rest of the upgrade
					// still loads.
					UnityEngine.Debug.LogError( "Invalid attribute id " + attrib.Id );
				}
			}
			
			Cost = Cost.CreateFromConfigData( upgradeData["cost"] as Hashtable );
			Purchaseable = new Purchaseable( upgradeData["purchaseable"] as Hashtable );
			PurchaseableManager.Instance.RegisterPurchaseable( Purchaseable, Cost );
			
			// Building the speed-up data registers a second purchaseable, so each upgrade adds two
			// entries to the manager.
			BuildData = new BowComponentSpeedupData( upgradeData["buildInfo"] as Hashtable );
		}
	}
}
