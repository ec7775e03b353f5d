/*
 * The quiver capacity refill good: one unit, bought and counted like the power-ups.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class CapacityIncrement : VirtualGoods {
		public CapacityIncrement( Hashtable data ) : base( data ) {
		}
	}
}
