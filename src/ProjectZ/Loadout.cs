/*
 * Persists the player's chosen bow as a singleton. The constructor reads the stored bow id and
 * resolves it through BowShop, and every assignment to CurrentBow writes the id back and saves the
 * store at once. OwnedBows is worked out on each call from the shop's bows whose Active flag is
 * set.
 */
using System.Collections.Generic;
using Cynora.Helpers;
using UnityEngine;
using Cynora.Persistence;

namespace Cynora.ProjectZ {
	public class Loadout {
		private const string CURRENT_BOW_KEY = "loadout_currentBow";
		
		private static readonly Loadout instance = new Loadout();
		
		private Bow currentBow;

		private Loadout() {
			Load();
		}
		
		public static Loadout Instance {
			get { return instance; }
		}
		
		public Bow CurrentBow {
			get { return currentBow; }
			set { 
				currentBow = value;
				Save();
			}
		}
		
		public List<Bow> OwnedBows {
			get {
				return BowShop.Instance.GetAllBows().FindAll( bow => bow.Active );
			}
		}
		
		private void Load() {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
				
			if( store.HasKey( CURRENT_BOW_KEY ) ) {
				string bowId = store.GetString( CURRENT_BOW_KEY, string.Empty );
				
				if( !string.IsNullOrEmpty( bowId ) ) {
					// An id that GetBow doesn't match leaves the current bow null.
					currentBow = BowShop.Instance.GetBow( bowId );
				} else {
					currentBow = null;
				}
			} else {
				currentBow = null;
			}
		}
		
		private void Save() {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
				
			if( currentBow != null ) {
				store.SetString( CURRENT_BOW_KEY, currentBow.Id );
			} else {
				// A null bow is stored as an empty string, which Load reads back as null.
				store.SetString( CURRENT_BOW_KEY, string.Empty );
			}
			
			store.Save();
		}
	}
}
