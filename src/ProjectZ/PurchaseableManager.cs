/*
 * Knows the price of every registered purchaseable and sells it: a purchase spends the cost in the
 * chosen currency from the Wallet. A non-consumable's ownership is kept in the persistent store and
 * it cannot be bought twice; a consumable can be bought again and again and never reads as owned.
 * An unregistered purchaseable can be neither bought nor given.
 */
using System.Collections.Generic;
using Cynora.Persistence;

namespace Cynora.ProjectZ {
	public class PurchaseableManager {
		/// <summary>
		/// The gold an energy refill costs, as the refill screen shows it.
		/// </summary>
		private const uint ENERGY_REFILL_GOLD = 10;
		
		private static PurchaseableManager instance;
		
		private Dictionary<string, Cost> costs = new Dictionary<string, Cost>();
		
		private PurchaseableManager() {
		}
		
		public static PurchaseableManager Instance {
			get {
				if( instance == null ) {
					instance = new PurchaseableManager();
				}
				return instance;
			}
		}
		
		public void RegisterPurchaseable( Purchaseable purchaseable, Cost cost ) {
			costs[purchaseable.Id] = cost;
		}
		
		public PurchaseState GetPurchaseState( Purchaseable purchaseable ) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			return store.GetBool( BuildKey( purchaseable ) ) ? PurchaseState.Purchased : PurchaseState.NotPurchased;
		}
		
		public PurchaseAttemptResult Purchase( Purchaseable purchaseable, PurchaseCurrency currency ) {
			PurchaseAttemptResult refusal;
			if( IsRefused( purchaseable, out refusal ) ) {
				return refusal;
			}
			
			Cost cost = costs[purchaseable.Id];
			if( currency == PurchaseCurrency.Gold ) {
				if( cost.Gold == 0 ) {
					return PurchaseAttemptResult.GoldNotSupported;
				}
				if( !Wallet.Instance.SpendGold( cost.Gold ) ) {
					return PurchaseAttemptResult.NotEnoughGold;
				}
			} else {
				if( cost.Cash == 0 ) {
					return PurchaseAttemptResult.CashNotSupported;
				}
				if( !Wallet.Instance.SpendCash( cost.Cash ) ) {
					return PurchaseAttemptResult.NotEnoughCash;
				}
			}
			
			MarkPurchased( purchaseable );
			return PurchaseAttemptResult.Success;
		}
		
		public PurchaseAttemptResult PurchaseForFree( Purchaseable purchaseable ) {
			PurchaseAttemptResult refusal;
			if( IsRefused( purchaseable, out refusal ) ) {
				return refusal;
			}
			
			MarkPurchased( purchaseable );
			return PurchaseAttemptResult.Success;
		}
		
		public PurchaseAttemptResult PurchaseEnergy() {
			return Wallet.Instance.SpendGold( ENERGY_REFILL_GOLD ) ? PurchaseAttemptResult.Success : PurchaseAttemptResult.NotEnoughGold;
		}
		
		/// <summary>
		/// An unregistered purchaseable can't be had at all, and an owned one not again.
		/// </summary>
		private bool IsRefused( Purchaseable purchaseable, out PurchaseAttemptResult refusal ) {
			if( !costs.ContainsKey( purchaseable.Id ) ) {
				refusal = PurchaseAttemptResult.IndeterminateFailure;
			} else if( GetPurchaseState( purchaseable ) == PurchaseState.Purchased ) {
				refusal = PurchaseAttemptResult.AlreadyPurchased;
			} else {
				refusal = PurchaseAttemptResult.Success;
				return false;
			}
			return true;
		}
		
		private void MarkPurchased( Purchaseable purchaseable ) {
			if( purchaseable.Type == PurchaseableType.NonConsumable ) {
				IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
				store.SetBool( BuildKey( purchaseable ), true );
				store.Save();
			}
		}
		
		private string BuildKey( Purchaseable purchaseable ) {
			return "PurchaseableManager." + purchaseable.Id;
		}
	}
}
