/*
 * Defines the fixed set of mission types as instances with a string id, one for each scene
 * assembler. Each constructor registers its instance by id, so GetMissionType finds the type a
 * mission file names.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class MissionType {
		public static readonly MissionType SupplyCollector = new MissionType("supply-collector");
		public static readonly MissionType Scientist = new MissionType("scientist");
		public static readonly MissionType Survivor = new MissionType("survivor");
		public static readonly MissionType Safehouse = new MissionType("safehouse");
		public static readonly MissionType Bait = new MissionType("bait");
		public static readonly MissionType ChasingRefugees = new MissionType("chasing-refugees");

		/// <summary>
		/// No initializer: the instances above are built first and create it through Register.
		/// </summary>
		private static Dictionary<string, MissionType> missionTypes;

		public readonly string Id;

		private MissionType(string id) {
			Id = id;
			Register(this);
		}

		public static MissionType GetMissionType(string id) {
			// An unknown id throws KeyNotFoundException.
			return missionTypes[id];
		}

		public override string ToString() {
			return Id;
		}

		private static void Register(MissionType missionType) {
			if (missionTypes == null) {
				missionTypes = new Dictionary<string, MissionType>();
			}
			missionTypes.Add(missionType.Id, missionType);
		}
	}
}
