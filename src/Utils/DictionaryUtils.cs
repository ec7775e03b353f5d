/*
 * Converts decoded JSON tables into typed dictionaries. Nested tables are converted as well;
 * lists are kept as they are.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cynora.Utils {
	public static class DictionaryUtils {
		public static IDictionary<string, object> HashtableToObjectDictionary(Hashtable table) {
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in table) {
				Hashtable nested = entry.Value as Hashtable;
				result[entry.Key.ToString()] = nested != null ? HashtableToObjectDictionary(nested) : entry.Value;
			}
			return result;
		}
	}
}
