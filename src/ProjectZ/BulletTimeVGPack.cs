/*
 * A pack of several bullet-time units, sold at one price.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class BulletTimeVGPack : VirtualGoodsPack {
		public BulletTimeVGPack( Hashtable data ) : base( data ) {
		}
	}
}
