/*
 * A pack of several radar units, sold at one price.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class RadarVGPack : VirtualGoodsPack {
		public RadarVGPack( Hashtable data ) : base( data ) {
		}
	}
}
