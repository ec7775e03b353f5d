/*
 * The asset bundles the game loads its art from.
 */
namespace Cynora.ProjectZ.BobTheBuilder {
	public enum AssetBundleId {
		Weapons,
		Props,
		Characters,
		UIScenes
	}
}
