/*
 * Fixed mapping from each bow stat to the parts whose upgrades count toward it, built once on
 * first access. One part can serve more than one stat: Nock and DrawWeight are listed under both
 * power and stability. The mapping is written in code and is not derived from the deltas in the
 * upgrade data. Flashlight has no entry.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ
{
	public class BowAttributeAssociatedComponents
	{
		private static BowAttributeAssociatedComponents instance;

		private Dictionary<BowAttributeCode, List<BowComponentCode>> componentsForAttribute = new Dictionary<BowAttributeCode, List<BowComponentCode>>();

		private BowAttributeAssociatedComponents ()
		{
			LoadAssociatedComponents();
		}
		
		public static BowAttributeAssociatedComponents Instance {
			get {
				if (instance == null) {
					instance = new BowAttributeAssociatedComponents();
				}
			
				return instance;
			}
		}
		
		public List<BowComponentCode> GetAssociatedComponentCodes (BowAttributeCode bowAttributeCode)
		{
			// Flashlight, or any code without an entry, throws KeyNotFoundException. The returned
			// list is the shared stored list, so changing it changes the mapping for every caller.
			return componentsForAttribute [bowAttributeCode];
		}
		
		private void LoadAssociatedComponents ()
		{
			List<BowComponentCode> bowSightComponents = new List<BowComponentCode> () { BowComponentCode.BowSight };
			
			List<BowComponentCode> powerComponents = new List<BowComponentCode> (){ BowComponentCode.BowString, BowComponentCode.Nock, BowComponentCode.DrawWeight };
			
			// Nock and DrawWeight appear here and in the power list, so upgrading either part can
			// be shown under both stats.
			List<BowComponentCode> stabilityComponents = new List<BowComponentCode> (){ BowComponentCode.Grip, BowComponentCode.DrawWeight, BowComponentCode.Nock };
		
			List<BowComponentCode> quiverCapacityComponents = new List<BowComponentCode> (){ BowComponentCode.Quiver };
			
			componentsForAttribute.Add (BowAttributeCode.BowSight, bowSightComponents);
			componentsForAttribute.Add (BowAttributeCode.Power, powerComponents);
			componentsForAttribute.Add (BowAttributeCode.Stability, stabilityComponents);
			componentsForAttribute.Add (BowAttributeCode.QuiverCapacity, quiverCapacityComponents);
		}
 
	}
}
