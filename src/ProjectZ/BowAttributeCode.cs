/*
 * Closed set of bow stat codes, each a static instance that registers itself by id when it is
 * created. Because the constructor is private, only these five instances exist, so the default
 * reference equality used by Equals in Bow is enough to compare them.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ
{
	public class BowAttributeCode
	{
		public static readonly BowAttributeCode Power = new BowAttributeCode("power");
		public static readonly BowAttributeCode Stability = new BowAttributeCode("stability");
		public static readonly BowAttributeCode BowSight = new BowAttributeCode("bowSight");
		public static readonly BowAttributeCode QuiverCapacity = new BowAttributeCode("capacity");
		public static readonly BowAttributeCode Flashlight = new BowAttributeCode("flashLight");
		
		/// <summary>
		/// Has no initializer because the instances above are built first and fill it through
		/// Register.
		/// </summary>
		private static Dictionary<string, BowAttributeCode> attributes;
		private static List<BowAttributeCode> attributesListCache;
		
		public readonly string Id;
		
		private BowAttributeCode(string id) {
			Id = id;
			
			Register(this);
		}
		
		public static BowAttributeCode GetAttribute(string id) {
			// An unknown id throws KeyNotFoundException.
			return attributes[id];
		}
		
		public static List<BowAttributeCode> GetAllAttributes() {
			return attributesListCache;
		}
		
		private static void Register(BowAttributeCode attribute) {
			if (attributes == null) {
				attributes = new Dictionary<string, BowAttributeCode>();
			} 
			
			if (attributesListCache == null){
				attributesListCache = new List<BowAttributeCode>();
			}

			// A repeated id makes Add throw during type initialization.
			attributes.Add(attribute.Id, attribute);
			attributesListCache.Add(attribute);
		}
	}
}
