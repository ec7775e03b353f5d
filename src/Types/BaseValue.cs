/*
 * Abstract comparable value that subclasses order against their own type.
 */
using UnityEngine;

namespace Cynora.Types {
	public abstract class BaseValue {
		public abstract int CompareTo( BaseValue other );
	}
}
