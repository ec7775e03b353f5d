/*
 * Tag names of the scene objects the mission scripts look for.
 */
namespace Cynora.ProjectZ {
	/// <summary>
	/// Each value is matched exactly against the tag set on scene objects, as in the CompareTag
	/// searches of TransformExtensions, so a name changed here must be changed on those objects
	/// too.
	/// </summary>
	public static class Tags {
		public const string SafehouseMarker = "SafehouseMarker";
		public const string ScientistMarker = "ScientistMarker";
		public const string SupplyCollectorMarker = "SupplyCollectorMarker";
		public const string SupplyStack = "SupplyStack";
		public const string SupplyUnloadTarget = "SupplyUnloadTarget";
		public const string SurvivorMarker = "SurvivorMarker";
		public const string SurvivorTarget = "SurvivorTarget";
		public const string UICamera2D = "UICamera2D";
		public const string Zombie = "Zombie";
	}
}
