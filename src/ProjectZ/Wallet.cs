/*
 * The player's gold and cash, read from and written to the persistent store on every access.
 * Spending more than is held is refused and leaves the balance unchanged.
 */
using System;
using Cynora.Persistence;

namespace Cynora.ProjectZ {
	public class Wallet {
		private const string GOLD_KEY = "Wallet.Gold";
		private const string CASH_KEY = "Wallet.Cash";
		
		private static Wallet instance;
		
		private Wallet() {
		}
		
		public static Wallet Instance {
			get {
				if( instance == null ) {
					instance = new Wallet();
				}
				return instance;
			}
		}
		
		public uint Gold {
			get { return Read( GOLD_KEY ); }
		}
		
		public uint Cash {
			get { return Read( CASH_KEY ); }
		}
		
		/// <summary>
		/// Gold + amount is computed in uint; when the sum exceeds int.MaxValue, Convert.ToInt32 in
		/// Write throws OverflowException and the stored balance stays as it was.
		/// </summary>
		public void AddGold( uint amount ) {
			Write( GOLD_KEY, Gold + amount );
		}
		
		public void AddCash( uint amount ) {
			Write( CASH_KEY, Cash + amount );
		}
		
		public bool SpendGold( uint amount ) {
			return Spend( GOLD_KEY, amount );
		}
		
		public bool SpendCash( uint amount ) {
			return Spend( CASH_KEY, amount );
		}
		
		/// <summary>
		/// Reads once, checks, then writes: with 15 held, spending 10 stores 5 and returns true,
		/// while spending 20 returns false and writes nothing.
		/// </summary>
		private bool Spend( string key, uint amount ) {
			uint balance = Read( key );
			if( balance < amount ) {
				return false;
			}
			
			Write( key, balance - amount );
			return true;
		}
		
		/// <summary>
		/// A key never written reads 0; a negative stored int makes Convert.ToUInt32 throw
		/// OverflowException.
		/// </summary>
		private uint Read( string key ) {
			return Convert.ToUInt32( PersistentStoreFactory.GetPersistentStore().GetInt( key, 0 ) );
		}
		
		/// <summary>
		/// Save is called after every single write, so each change is committed on its own.
		/// </summary>
		private void Write( string key, uint value ) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			store.SetInt( key, Convert.ToInt32( value ) );
			store.Save();
		}
	}
}
