/*
 * Enums for asset bundle updates: the stage an update is in, why a check failed, and whether a
 * bundle holds assets or scenes.
 */
namespace Cynora.ProjectZ.BobTheBuilder {
	public enum UpdateStage {										//	Defines the various stages in 
		None, 
		UpdatingAssetBundleManifest, 
		DownloadingAssetBundle, 
		PreparingAssetBundles
	}

	public enum UpdateFailureReason {								//	Defines the various Reasons
		None,														//	due to which a check for update 
		FreeSpaceUnavailable										//	may fail.
	}

	public enum AssetBundleType {
		Assets,
		Scenes		
	}
}
