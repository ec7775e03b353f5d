/*
 * Holds the bow catalogue as an eagerly built singleton whose constructor loads every bow from
 * Resources: an index asset lists the bow file names, and each file's text is parsed into a Bow.
 * The bow with id kickoff-bow is kept apart as DefaultBow and never enters the list. Listing,
 * buying, giving and most-used lookups therefore cover only the other bows, while GetBow falls
 * back to the default one. Purchases go through the shared purchaseable manager.
 */
using System.Collections;
using System.Collections.Generic;
using Cynora.Helpers;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class BowShop {
		private const string BOW_DATA_PATH = "Data/Bows";
		private const string BOW_DATA_INDEX = "index";
		
		private static readonly BowShop instance = new BowShop();
		
		private List<Bow> bows = new List<Bow>();
		
		private BowShop() {
			LoadBows( BOW_DATA_PATH );
		}
		
		public static BowShop Instance {
			get { return instance; }
		}
		
		public Bow DefaultBow { get; private set; }
		
		public List<Bow> GetAllBows() {
			// Returns the internal list itself, so changes a caller makes to it alter the
			// catalogue.
			return bows;
		}
		
		public Bow GetBow( string id ) {
			foreach( Bow bow in bows ) {
				if( bow.Id.Equals( id ) ) {
					return bow;
				}
			}
			
			if( DefaultBow.Id.Equals( id ) ) {
				return DefaultBow;
			}
			
			return null;
		}
		
		public PurchaseAttemptResult PurchaseBow( Bow bow, PurchaseCurrency currency ) {
			if( bow != null && bows.Contains( bow ) ) {
				return PurchaseableManager.Instance.Purchase( bow.Purchaseable, currency );
			}
			
			return PurchaseAttemptResult.IndeterminateFailure;
		}

		public PurchaseAttemptResult GiveBow( Bow bow ) {
			if( bow != null && bows.Contains( bow ) ) {
				return PurchaseableManager.Instance.PurchaseForFree( bow.Purchaseable );
			}
			
			return PurchaseAttemptResult.IndeterminateFailure;
		}
		
		public Bow GetMostUsedBow() {
			
			// Use the current bow as the baseline
			Bow mostUsedBow = Loadout.Instance.CurrentBow;
			
			if( mostUsedBow != null ) {
			
				// Find any bow with a higher use count
				foreach( Bow bow in bows ) {
					// The strict comparison keeps the current bow on ties: with the current bow at
					// 5 uses and others at 3, 7 and 7, the first 7 wins. A null current bow
					// returns null without scanning.
					if( bow.UseCount > mostUsedBow.UseCount ) {
						mostUsedBow = bow;
					}
				}	
			}
			
			return mostUsedBow;
		}
		
		private void LoadBows( string dataPath ) {
			string index = FileSystemHelper.Combine( dataPath, BOW_DATA_INDEX );
			string indexText = Resources.Load<TextAsset>( index ).text;
			ArrayList bowNames = MiniJSON.jsonDecode( indexText ) as ArrayList;
			
			foreach( object bowName in bowNames ) {
				string path = FileSystemHelper.Combine( dataPath, bowName as string );
				string bowText = Resources.Load<TextAsset>( path ).text;
				
				Bow bow = new Bow( bowText );
				
				if( bow.Id == "kickoff-bow" ) {
					DefaultBow = bow;
					continue;
				}
				
				bows.Add( bow );
			}
		}
	}
}
