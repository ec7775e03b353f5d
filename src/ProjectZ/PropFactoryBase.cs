/*
 * Base for prop factories; holds the shared mapping, keyed by region Id and then by prop key.
 */
using Cynora.Behaviours;

using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public abstract class PropFactoryBase {
		protected PropFactoryBase(IDictionary<string, IDictionary<string, object>> prefabsData) { PrefabsData = prefabsData; }
		protected IDictionary<string, IDictionary<string, object>> PrefabsData { get; set; }
	}
}
