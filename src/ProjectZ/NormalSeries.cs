/*
 * Holds one region's ordered mission series loaded from JSON and tracks the player's progress in
 * the persistent store. Construction loads each mission file the series lists, records the highest
 * mission number and reads the completion flag. GetNextMission and OnMissionEnd then read and
 * write a per-region, per-series bookmark: the list index of the last mission won.
 */
using Cynora.Helpers;
using Cynora.Persistence;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Cynora.ProjectZ {
	/// <summary>
	/// Mission series are a set of missions that will be played in
	/// sequence. A series represents all missions of certain type,
	/// e.g. hunting mission, trophy mission etc
	/// </summary>
	public class NormalSeries : Series {
		public List<Mission> missions = new List<Mission>();

		public uint MaxMissionNumber { get; protected set; }

		public NormalSeries(Hashtable seriesData, RegionData region, string seriesPath) {
			Init(seriesData, region, seriesPath);
		}

		public int MissionCount { get { return missions.Count; } }
		public bool IsCompleted { get; private set; }

		public override void OnMissionStart() {
			
		}

		public override Mission GetNextMission() {
			if (!IsCompleted) {
				IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();
				// The bookmark defaults to -1, so with no saved value the first mission (index 0)
				// is returned; a stored 2 gives index 3.
				int currentIndex = persistentStore.GetInt(BuildKeyForCurrentMission(), -1) + 1;
				return missions[currentIndex];
			}
			// Once completed, the last mission in list order is offered again.
			return missions[missions.Count - 1];
		}

		public override void OnMissionEnd(bool isMissionSuccessful, Mission mission) {
			int index = missions.FindIndex(m => m.Id.Equals(mission.Id)); // This might be a bit weak if missions have same ID
			IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();

			if (isMissionSuccessful) {
				// Winning the mission with the highest number also sets the completion flag; a
				// lost mission changes nothing in the store.
				if (mission.Number == MaxMissionNumber) {
					persistentStore.SetInt(BuildKeyForCurrentMission(), index);
					persistentStore.SetBool(BuildKeyForSeriesCompletion(), true);
					IsCompleted = true;
				} else {
					persistentStore.SetInt(BuildKeyForCurrentMission(), index);
				}
			}
		}

		private void Init(Hashtable seriesData, RegionData region, string seriesPath) {
			base.Init(seriesData, region, seriesPath);
			HasProgressBar = true;

			ArrayList missionPaths = seriesData["missions"] as ArrayList;
			LoadMissionData(missionPaths);
		}

		private void LoadMissionData(ArrayList missionPaths) {
			foreach (object missionPath in missionPaths) {
				string missionFile = FileSystemHelper.Combine(seriesPath, missionPath as string);
				string JSONText = Resources.Load<TextAsset>(missionFile).text;
				Mission mission = new Mission(JSONText, Region, this);
				missions.Add(mission);
			}

			MaxMissionNumber = 0;
			missions.ForEach(delegate(Mission m) {
				// Missions numbered 1, 2 and 3 give MaxMissionNumber 3 whatever their list order;
				// an empty series keeps 0.
				MaxMissionNumber = m.Number > MaxMissionNumber ? m.Number : MaxMissionNumber;
			});

			IsCompleted = CheckForSeriesCompletion();
		}

		private bool CheckForSeriesCompletion() {
			IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();
			// Completion is judged by the key being present, not by the value stored under it.
			if (persistentStore.HasKey(BuildKeyForSeriesCompletion())) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Build the key for bookmark of current mission
		/// </summary>
		/// <returns>A string key that can be map to value in Persistence store</returns>
		private string BuildKeyForCurrentMission() {
			// Region Id A and series Id B give A_B_currentMission; two series with the same Id in
			// one region would share a bookmark.
			return Region.Id + "_" + Id + "_currentMission";
		}

		private string BuildKeyForSeriesCompletion() {
			return Region.Id + "_" + Id + "_SeriesCompletion";
		}

	}
}
