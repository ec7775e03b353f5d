/*
 * The player's energy (stamina): ten units at most, and one more each interval until full. The
 * units and the time the next one arrives are kept in the persistent store; units whose time has
 * come are added whenever the energy is read. A store without units reads as full.
 */
using System;
using Cynora.Behaviours;
using Cynora.Persistence;

namespace Cynora.ProjectZ {
	public class EnergyManager : UnityPersistentSingleton<EnergyManager> {
		private const int MAX_ENERGY_UNITS = 10;
		private const int ENERGY_UNIT_INTERVAL_MINUTES = 5;
		private const string UNITS_KEY = "EnergyManager.Units";
		private const string NEXT_UNIT_TIME_KEY = "EnergyManager.NextUnitTime";

		public int CurrentEnergyUnits {
			get {
				DateTime next;
				return Regenerate(out next);
			}
		}

		/// <summary>
		/// When the next unit arrives; at full energy no unit is due and this reads as now.
		/// </summary>
		public DateTime NextEnergyUnitTime {
			get {
				DateTime next;
				Regenerate(out next);
				return next;
			}
		}

		/// <summary>
		/// Adds units up to the maximum; the wait for the next unit goes on unless energy is full.
		/// </summary>
		public void RefillEnergy(int units) {
			DateTime next;
			Save(Math.Min(Regenerate(out next) + units, MAX_ENERGY_UNITS), next);
		}

		private int Regenerate(out DateTime next) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			int units = store.GetInt(UNITS_KEY, MAX_ENERGY_UNITS);
			next = DateTime.Now;
			if (units >= MAX_ENERGY_UNITS) {
				return units;
			}

			// The wait for the next unit starts when a unit is first found missing.
			bool known = store.HasKey(NEXT_UNIT_TIME_KEY);
			next = known ? store.GetDate(NEXT_UNIT_TIME_KEY) : DateTime.Now.AddMinutes(ENERGY_UNIT_INTERVAL_MINUTES);
			int regenerated = units;
			while (regenerated < MAX_ENERGY_UNITS && DateTime.Now >= next) {
				regenerated++;
				next = next.AddMinutes(ENERGY_UNIT_INTERVAL_MINUTES);
			}
			if (!known || regenerated != units) {
				Save(regenerated, next);
			}
			if (regenerated >= MAX_ENERGY_UNITS) {
				next = DateTime.Now;
			}
			return regenerated;
		}

		private void Save(int units, DateTime nextUnitTime) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			store.SetInt(UNITS_KEY, units);
			if (units < MAX_ENERGY_UNITS) {
				store.SetDate(NEXT_UNIT_TIME_KEY, nextUnitTime);
			} else {
				store.DeleteKey(NEXT_UNIT_TIME_KEY);
			}
			store.Save();
		}
	}
}
