/*
 * A single unit of the bullet-time power-up.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class BulletTimeVG : VirtualGoods {
		public BulletTimeVG( Hashtable data ) : base( data ) {
		}
	}
}
