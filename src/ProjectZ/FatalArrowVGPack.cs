/*
 * A pack of several fatal-arrow units, sold at one price.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class FatalArrowVGPack : VirtualGoodsPack {
		public FatalArrowVGPack( Hashtable data ) : base( data ) {
		}
	}
}
