/*
 * Lazily created singleton holding every region in the order listed by the index resource.
 * Construction subscribes to MissionEnded, loads each region's JSON, and unlocks the first region.
 * Regions then unlock in list order when a trophy series is completed, and each unlock broadcasts
 * the index of the completed region.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cynora.Helpers;

namespace Cynora.ProjectZ {
	public class RegionManager {
		const string REGION_DATA_PATH = "Data/Regions";
		const string REGION_DATA_INDEX = "index";
		const string TUTORIAL_MISSION_DATA = "tutorial";

		static RegionManager instance;

		List<RegionData> regions = new List<RegionData>();

		private RegionManager() {
			Messenger.AddListener<MissionEndEventArgs>("MissionEnded", OnMissionEnd);
			this.LoadRegionData(RegionManager.REGION_DATA_PATH);
			this.InitBaseState();
		}

		public static RegionManager Instance {
			get {
				if (instance == null) {
					instance = new RegionManager();
				}
				return instance;
			}
		}
		
		public List<RegionData> GetAllRegions() {
			return this.regions;
		}
		
		/// <summary>
		/// Needs at least one loaded region, as do GetLastUnlockedRegion and InitBaseState.
		/// </summary>
		public RegionData GetFirstRegion() {
			return this.regions[0];
		}

		/// <summary>
		/// Linear search by Id; null when no region matches.
		/// </summary>
		public RegionData GetRegion(string id) {
			foreach (RegionData region in this.regions) {
				if (region.Id.Equals(id)) {
					return region;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlocks only the first locked region in list order. The broadcast index is one less than
		/// the unlocked region's, so unlocking index 2 reports region 1 as completed.
		/// </summary>
		public bool UnlockNextRegion() {
			bool regionUnlocked = false;
			int regionIndex = 0;
			for(; regionIndex < this.regions.Count; regionIndex++) {
				if (this.regions[regionIndex].IsLocked) {
					this.regions[regionIndex].Unlock();
					
					regionUnlocked = true;
					break;
				}
			}
			if (regionUnlocked) {
				Messenger.Broadcast<int>("RegionCompleted", regionIndex - 1);
			}
			return regionUnlocked;
		}
		/// <summary>
		/// Does nothing when no region has the given id.
		/// </summary>
		public void UnlockRegion(string regionId) {
			for(int regionIndex = 0; regionIndex < this.regions.Count; regionIndex++) {
				if (this.regions[regionIndex].Id == regionId) {
					this.regions[regionIndex].Unlock();
					break;
				}
			}
		}

		/// <summary>
		/// Stops at the first locked region, so a later region unlocked out of order through
		/// UnlockRegion is not returned.
		/// </summary>
		public RegionData GetLastUnlockedRegion() {
			RegionData lastRegion = this.regions[0];
			for(int regionIndex = 0; regionIndex < this.regions.Count; regionIndex++) {
				if (this.regions[regionIndex].IsLocked) {
					break;
				}
				lastRegion = this.regions[regionIndex];
			}
			return lastRegion;
		}

		/// <summary>
		/// The index resource is a JSON array of region paths relative to dataPath, and each path's
		/// base directory is passed to RegionData.
		/// </summary>
		void LoadRegionData(string dataPath) {
			string regionIndexPath = FileSystemHelper.Combine(dataPath, RegionManager.REGION_DATA_INDEX);
			string jsonIndexData = Resources.Load<TextAsset>( regionIndexPath ).text;
			ArrayList regionPaths = MiniJSON.jsonDecode(jsonIndexData) as ArrayList;
			
			foreach (object regionPath in regionPaths) {
				string path = FileSystemHelper.Combine(dataPath, regionPath as string);
				string basePath = FileSystemHelper.GetBasePath(path);
				string jsonData = Resources.Load<TextAsset>(path).text;
				RegionData data = new RegionData(jsonData, basePath);
				this.regions.Add(data);
			}						
		}

		void InitBaseState() {
			regions[0].Unlock();
		}

		void OnMissionEnd(MissionEndEventArgs e) {
			Mission mission = e.Mission;
			var isMissionSuccessful = e.MissionSuccess;
			// Advances only on a successful trophy-series mission whose region's trophy series
			// reports completion.
			if (mission.Series.Type == SeriesType.TrophySeries && isMissionSuccessful && mission.Series.Region.TrophySeries.IsCompleted) {
				this.UnlockNextRegion();
			}
		}
	}
}
