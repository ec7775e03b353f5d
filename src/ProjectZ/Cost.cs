/*
 * A price in the two currencies. A currency priced at 0 is one the item cannot be bought with.
 * Config data is a table {cash, gold}; a currency left out of it is priced at 0.
 */
using System;
using System.Collections;

namespace Cynora.ProjectZ {
	public class Cost {
		public Cost( uint cash, uint gold ) {
			Cash = cash;
			Gold = gold;
		}
		
		public uint Cash { get; private set; }
		
		public uint Gold { get; private set; }
		
		public static Cost CreateFromConfigData( Hashtable data ) {
			return new Cost( Convert.ToUInt32( data["cash"] ), Convert.ToUInt32( data["gold"] ) );
		}
	}
}
