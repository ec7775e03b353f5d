/*
 * Something the player can buy, read from its config table {id, type}: the id keys its price and
 * its stored purchase state in PurchaseableManager; type is Consumable or NonConsumable.
 */
using System;
using System.Collections;

namespace Cynora.ProjectZ {
	public class Purchaseable {
		public Purchaseable( Hashtable data ) {
			Id = data["id"] as string;
			Type = (PurchaseableType)Enum.Parse( typeof( PurchaseableType ), data["type"] as string );
		}
		
		public string Id { get; private set; }
		
		public PurchaseableType Type { get; private set; }
	}
}
