/*
 * A single unit of the fatal-arrow power-up.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class FatalArrowVG : VirtualGoods {
		public FatalArrowVG( Hashtable data ) : base( data ) {
		}
	}
}
