/*
 * Common base for mission series. A subclass calls Init with the series table, its region and a
 * path; Init fills identity, type, indicators and zombie overrides. Subclasses choose the next
 * mission and react to mission start and end.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public abstract class Series {
		protected string seriesPath;

		public string Id {
			get;
			private set;
		}
		
		public string Name {
			get;
			private set;
		}

		public RegionData Region {
			get;
			private set;
		}

		public bool HasProgressBar {
			get;
			protected set;
		}

		public string SeriesAreaSelectedIndicator {
			get;
			private set;
		}
		
		public string SeriesAreaDefaultIndicator {
			get;
			private set;
		}

		public List<OverriddenZombieInfo> OverriddenZombieInfos {
			get;
			private set;
		}

		public SeriesType Type {
			get;
			private set;
		}
		
		public abstract Mission GetNextMission();

		protected Series() {
		}

		/// <summary>
		/// Must be called by each subclass before the properties are used, since the constructor
		/// sets nothing.
		/// </summary>
		protected void Init(Hashtable seriesData, RegionData region, string seriesPath) {
			this.seriesPath = seriesPath;
			this.Id = seriesData["id"] as string;
			this.Name = seriesData["name"] as string;
			// Any type code other than the three listed, including a missing one, becomes
			// TutorialSeries.
			string typeCode = seriesData["type"] as string;
			if (typeCode == "huntingSeries") {
				this.Type = SeriesType.HuntingSeries;
			} else if (typeCode == "trophySeries") {
				this.Type = SeriesType.TrophySeries;
			} else if (typeCode == "contractKillingSeries") {
				this.Type = SeriesType.ContractKillingSeries;
			} else {
				this.Type = SeriesType.TutorialSeries;
			}
			this.Region = region;
			this.SeriesAreaDefaultIndicator = seriesData["seriesAreaDefaultIndicator"] as string;
			this.SeriesAreaSelectedIndicator = seriesData["seriesAreaSelectedIndicator"] as string;

			this.OverriddenZombieInfos = new List<OverriddenZombieInfo>();
			// Overrides are optional; when present each entry is parsed, but only those with
			// Enabled set are kept.
			if (seriesData.ContainsKey("overriddenZombieInfos")) {
				ArrayList overriddenZombieInfoList = seriesData["overriddenZombieInfos"] as ArrayList;
				foreach (Hashtable overriddenZombieInfoData in overriddenZombieInfoList) {
					OverriddenZombieInfo overriddenZombieInfo = new OverriddenZombieInfo(overriddenZombieInfoData);
					if (overriddenZombieInfo.Enabled) {
						this.OverriddenZombieInfos.Add(overriddenZombieInfo);
					}
				}
			}
		}
		
		public abstract void OnMissionStart();

		public abstract void OnMissionEnd(bool isMissionSuccessful, Mission mission);
	}
}
