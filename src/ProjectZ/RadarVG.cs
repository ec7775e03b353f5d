/*
 * A single unit of the radar power-up.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class RadarVG : VirtualGoods {
		public RadarVG( Hashtable data ) : base( data ) {
		}
	}
}
