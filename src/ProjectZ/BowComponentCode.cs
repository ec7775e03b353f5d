/*
 * Closed set of bow part codes that register themselves by id, in the same pattern as the stat
 * codes. GetAllComponents returns them in declaration order, and Bow loops over that list when
 * resetting equips and totalling upgrades. Each Id must match a key in a bow's "upgrades" data and
 * also forms part of the persistence keys Bow writes, so renaming an id leaves earlier saved
 * levels under keys that are no longer read.
 */
using System;
using System.Collections.Generic;

namespace Cynora.ProjectZ
{
	public class BowComponentCode
	{
		public static readonly BowComponentCode BowString = new BowComponentCode("bowString", "Bow String");
		public static readonly BowComponentCode BowSight = new BowComponentCode("bowSight", "Bow Sight");
		public static readonly BowComponentCode Nock = new BowComponentCode("nock", "Nock");
		public static readonly BowComponentCode Grip = new BowComponentCode("grip", "Grip");
		public static readonly BowComponentCode DrawWeight = new BowComponentCode("drawWeight", "Draw Weights");
		public static readonly BowComponentCode Quiver = new BowComponentCode("quiver", "Quiver");
		
		/// <summary>
		/// Left null until the first instance registers, since the static instances initialize
		/// before any later field.
		/// </summary>
		private static Dictionary<string, BowComponentCode> components;
		private static List<BowComponentCode> componentsListCache;
		
		public readonly string Id;
		public readonly string FriendlyName;
		
		private BowComponentCode(string id, string friendlyName) {
			Id = id;
			FriendlyName = friendlyName;
			
			Register(this);
		}
		
		public static BowComponentCode GetComponent(string id) {
			// An unknown id throws KeyNotFoundException, which is what Bow.LoadUpgrades hits on a
			// bad key.
			return components[id];
		}
		
		public static List<BowComponentCode> GetAllComponents() {
			return componentsListCache;
		}
		
		private static void Register(BowComponentCode component) {
			if (components == null) {
				components = new Dictionary<string, BowComponentCode>();
			} 
			
			if (componentsListCache == null){
				componentsListCache = new List<BowComponentCode>();
			}

			components.Add(component.Id, component);
			componentsListCache.Add(component);
		}
	}
}
