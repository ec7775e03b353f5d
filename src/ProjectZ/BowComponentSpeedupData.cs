/*
 * Holds one upgrade's build duration in seconds, the base price of skipping it and the
 * purchaseable that sells the skip, all read from a config table. The constructor registers that
 * purchaseable with the shared manager at the base price. GetDeprecatedSpeedupCost then prices a
 * skip from the time still left.
 */
using System;
using System.Collections;
using Cynora.ProjectZ;
using UnityEngine;
using Cynora.Helpers;

namespace Cynora.ProjectZ {
	public struct BowComponentSpeedupData {
		private int duration;
		private Cost baseSpeedUpCost;
		private Purchaseable speedupPurchaseable;
		
		public BowComponentSpeedupData(Hashtable buildData) : this() {
			duration = Convert.ToInt32( buildData["duration"] );
			
			if( buildData.ContainsKey( "speedupCost" ) ) {
				BaseSpeedupCostOverridden = true;
				baseSpeedUpCost = Cost.CreateFromConfigData( buildData["speedupCost"] as Hashtable );
			} else {
				BaseSpeedupCostOverridden = false;
				// With no configured price, the base price is half a unit per build minute,
				// rounded half away from zero: 3600 s gives 30, and 90 s gives 0.75, rounded to 1.
				uint cost = (uint)Math.Round( TimeSpan.FromSeconds( duration ).TotalMinutes / 2.0, MidpointRounding.AwayFromZero );
				baseSpeedUpCost = new Cost( 0, cost );
			}
			
			speedupPurchaseable = new Purchaseable( buildData["speedupPurchaseable"] as Hashtable );
			PurchaseableManager.Instance.RegisterPurchaseable( speedupPurchaseable, baseSpeedUpCost );
		}
		
		public int Duration {
			get { return duration; }
		}
		
		public Cost BaseSpeedupCost {
			get { return baseSpeedUpCost; }
		}

		public Purchaseable SpeedupPurchaseable {
			get { return speedupPurchaseable; }
		}
		
		public bool BaseSpeedupCostOverridden { get; private set; }
		
		public Cost GetDeprecatedSpeedupCost ( TimeSpan timeLeft ) {
			TimeSpan duration = TimeSpan.FromSeconds( Duration );
			
			float pricePerMinute = BaseSpeedupCostOverridden ? (float)baseSpeedUpCost.Gold / (float)duration.TotalMinutes : 0.5f;
		
			// Time left is clamped to 0..duration, so an overdue build costs 0. The result is
			// rounded up: 7 minutes at 0.5 per minute gives 3.5, charged as 4.
			float effectiveTimeLeft = Mathf.Clamp( (float)timeLeft.TotalMinutes, 0, (float)duration.TotalMinutes );
			
			uint goldCost = (uint)Mathf.CeilToInt( effectiveTimeLeft * pricePerMinute );
			
			return new Cost( 0, goldCost );
		}
	}
}
