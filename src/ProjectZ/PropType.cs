/*
 * Defines a fixed set of prop kinds, each identified by the string used as a key in the prop
 * mappings. Each instance registers itself when it is constructed, so Get finds one by Id and
 * GetAll lists them in declaration order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cynora.ProjectZ {

	public class PropType {

		#region Object pool

		public static readonly PropType SupplyStack = new PropType("supply-stack");
		public static readonly PropType DeadZombie = new PropType("dead-zombie");
		public static readonly PropType Safehouse = new PropType("safehouse");
		
		/// <summary>
		/// These have no initializer because static initializers run in textual order, after the
		/// three instances above; Register therefore creates the collections on first use.
		/// </summary>
		private static Dictionary<string, PropType> propTypes;
		private static List<PropType> propTypesListCache;

		#endregion

		public readonly string Id;

		private PropType(string id) { Id = id; Register(this); }

		/// <summary>
		/// An unknown id throws KeyNotFoundException.
		/// </summary>
		public static PropType Get(string id) {
			return propTypes[id];
		}

		public static ReadOnlyCollection<PropType> GetAll() {
			return propTypesListCache.AsReadOnly();
		}

		private static void Register(PropType propType) {
			if (propTypes == null) {
				propTypes = new Dictionary<string, PropType>();
			}
			if (propTypesListCache == null) {
				propTypesListCache = new List<PropType>();
			}
			// Dictionary.Add throws if two prop types share an Id.
			propTypes.Add(propType.Id, propType);
			propTypesListCache.Add(propType);
		}

		public override bool Equals(object other) {
			return Equals(other as PropType);
		}

		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		public bool Equals(PropType other) {
			if (other == null) {
				return false;
			}
			return Id.Equals(other.Id);
		}

	}
}
