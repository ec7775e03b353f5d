/*
 * Describes one city region read from JSON: its scenes, mission series, per-mission-type finish
 * messages and a lock state kept in the persistent store. The constructor decodes the text and
 * Init fills everything in one pass, loading each series file from Resources relative to basePath.
 * GetRegionProgression derives the player's progress from the hunting series, and Unlock stores
 * the region as opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Cynora.Behaviours;
using Cynora.Helpers;
using Cynora.Persistence;
using UnityEngine;

namespace Cynora.ProjectZ {

	public class RegionData {
		private List<SceneData> scenes = new List<SceneData>();
		private IDictionary<MissionType, MissionFinishMessage> finishMessages =
				new Dictionary<MissionType, MissionFinishMessage>();

		public RegionData(string JSONText, string basePath) {
			Init(MiniJSON.jsonDecode(JSONText) as Hashtable, basePath);
		}

		public string Id { get; private set; }
		public string Name { get; private set; }
		public string IntroText { get; private set; }
		public int Number { get; private set; }
		public string BackgroundImagePath { get; private set; }
		public bool IsLocked { get; private set; }
		public bool IsReady { get; private set; }
		public NormalSeries HuntingSeries { get; private set; }
		public NormalSeries TrophySeries { get; private set; }
		public NormalSeries TutorialSeries { get; private set; }
		public ContractKillingSeries ContractKillingSeries { get; private set; }

		/// <summary>
		/// Searches the scenes one by one by Id and returns null when none matches.
		/// </summary>
		public SceneData GetScene(string id) {
			foreach (SceneData sceneData in scenes) {
				if (sceneData.Id.Equals(id)) {
					return sceneData;
				}
			}
			return null;
		}

		public MissionFinishMessage GetFinishMessage(MissionType missionType) {
			// Mission types with no configured message fall back to
			// MissionFinishMessage.DefaultFinishMessage.
			return finishMessages.ContainsKey(missionType) ? finishMessages[missionType] : MissionFinishMessage.DefaultFinishMessage;
		}

		/// <summary>
		/// Writes false under the lock key and saves the store at once.
		/// </summary>
		public void Unlock() {
			IsLocked = false;
			IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();
			persistentStore.SetBool(BuildKeyForRegionState(), IsLocked);
			persistentStore.Save();
		}

		private void Init(Hashtable regionData, string basePath) {
			// Id is set before the series load, because each series builds its persistent keys
			// from the region's Id while it is being constructed.
			Id = regionData["id"] as string;
			Name = regionData["name"] as string;
			IntroText = regionData["introText"] as string;
			Number = System.Convert.ToInt32(regionData["number"]);
			// The object overloads of Convert take the decoder's boxed values; a missing entry
			// converts to 0 or false.
			IsReady = System.Convert.ToBoolean(regionData["isReady"]);
			BackgroundImagePath = regionData["backgroundImage"] as string;

			ArrayList sceneData = regionData["scenes"] as ArrayList;
			LoadSceneData(sceneData);

			Hashtable seriesData = regionData["series"] as Hashtable;
			LoadSeriesData(seriesData, basePath);

			LoadRegionState();

			LoadMissionFinishMessages(regionData["missionFinishMessages"] as ArrayList);
		}

		private void LoadRegionState() {
			IPersistentStore persistentStore = PersistentStoreFactory.GetPersistentStore();
			// On first run the region is stored as locked; this class calls Save only in Unlock.
			if (persistentStore.HasKey(BuildKeyForRegionState())) {
				IsLocked = persistentStore.GetBool(BuildKeyForRegionState(), false);
			} else {
				IsLocked = true;
				persistentStore.SetBool(BuildKeyForRegionState(), IsLocked);
			}
		}

		private void LoadSeriesData(Hashtable series, string basePath) {
			// Series paths in the JSON are relative to basePath, and each series file's own folder
			// becomes the base for its mission files.
			string folder = basePath + Path.DirectorySeparatorChar;

			string huntingSeriesFile = folder + (series["huntingSeries"] as string);
			string huntingSeriesBasePath = FileSystemHelper.GetBasePath(huntingSeriesFile);
			string huntingSeriesJSON = Resources.Load<TextAsset>(huntingSeriesFile).text;
			HuntingSeries = new NormalSeries(MiniJSON.jsonDecode(huntingSeriesJSON) as Hashtable, this, huntingSeriesBasePath);

			string trophySeriesFile = folder + (series["trophySeries"] as string);
			string trophySeriesBasePath = FileSystemHelper.GetBasePath(trophySeriesFile);
			string trophySeriesJSON = Resources.Load<TextAsset>(trophySeriesFile).text;
			TrophySeries = new NormalSeries(MiniJSON.jsonDecode(trophySeriesJSON) as Hashtable, this, trophySeriesBasePath);

			string killingSeriesFile = folder + (series["contractKillingSeries"] as string);
			string killingSeriesJSON = Resources.Load<TextAsset>(killingSeriesFile).text;
			string killingSeriesBasePath = FileSystemHelper.GetBasePath(killingSeriesFile);
			ContractKillingSeries = new ContractKillingSeries(MiniJSON.jsonDecode(killingSeriesJSON) as Hashtable, this, killingSeriesBasePath);

			// The hunting, trophy and contract-killing series are required; the tutorial series is
			// optional, and TutorialSeries stays null when it is absent.
			if (series.ContainsKey("tutorialSeries")) {
				string tutorialSeriesFile = folder + (series["tutorialSeries"] as string);
				string tutorialSeriesJSON = Resources.Load<TextAsset>(tutorialSeriesFile).text;
				string tutorialSeriesBasePath = FileSystemHelper.GetBasePath(tutorialSeriesFile);
				TutorialSeries = new NormalSeries(MiniJSON.jsonDecode(tutorialSeriesJSON) as Hashtable, this, tutorialSeriesBasePath);
			}
		}

		private void LoadSceneData(ArrayList sceneList) {
			foreach (Hashtable sceneData in sceneList) {
				SceneData scene = new SceneData(sceneData);
				scenes.Add(scene);
			}
		}

		private void LoadMissionFinishMessages(ArrayList finishMessagesData) {
			foreach (Hashtable dataEntry in finishMessagesData) {
				MissionType missionType = MissionType.GetMissionType(dataEntry["missionType"] as string);
				// Dictionary.Add throws if two entries name the same mission type.
				finishMessages.Add(missionType, MissionFinishMessage.BuildFinishMessage(dataEntry));
			}
		}

		private string BuildKeyForRegionState() {
			// Region Id A gives the key A_isRegionLocked.
			return Id + "_isRegionLocked";
		}

		/// <summary>
		/// If the next hunting mission is number 4, the result is 3, the number of the last one
		/// cleared; once the series is completed, the last mission's own number is returned, such
		/// as 5 when it is number 5.
		/// </summary>
		public uint GetRegionProgression() {
			Mission nextMission = HuntingSeries.GetNextMission();
			return HuntingSeries.IsCompleted ? nextMission.Number : nextMission.Number - 1;
		}
	}
}
