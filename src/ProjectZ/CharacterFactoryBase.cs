/*
 * Base for character factories; holds the shared mapping, keyed by region Id and then by character
 * key.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public abstract class CharacterFactoryBase {
		protected CharacterFactoryBase(IDictionary<string, IDictionary<string, object>> prefabsData) { PrefabsData = prefabsData; }
		protected IDictionary<string, IDictionary<string, object>> PrefabsData { get; set; }
	}
}
