/*
 * Contract for updating and serving asset bundles. CheckForUpdates reports a success flag and an
 * UpdateFailureReason to its callback, while the stage, progress and download counts are exposed.
 * Regions are checked, sized and downloaded, and refs taken from GetAssetBundleRef go back through
 * ReleaseAssetBundleRef.
 */
using System;

namespace Cynora.ProjectZ.BobTheBuilder {
	public interface IWendyImpl {
		bool CheckingForUpdates { get; }

		UpdateStage UpdateStage { get; }

		float Progress { get; }

		int DownloadSize { get; }

		int TotalDownloadCount { get; }

		int CurrentDownloadCount { get; }

		bool NetworkConnectivityIssue { get; }

		void CheckForUpdates(Action<bool, UpdateFailureReason> callback);

		void StopCheckForUpdates();

		bool AreAssetBundlesAvailable(RegionData region);

		void DownloadAssetBundles(RegionData region);

		int GetAssetBundlesDownloadSize(RegionData region);

		IAssetBundleRef GetAssetBundleRef(AssetBundleId assetbundleId);

		void ReleaseAssetBundleRef(IAssetBundleRef assetBundleRef);
	}
}
