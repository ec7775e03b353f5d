/*
 * The game's start. PrepareMission keeps the mission and loads its scene; StartMission assembles
 * it, announces it, tells its series and starts the scene's zombie spawns (held disabled until
 * then). The mission ends once, won on "MissionStop" or "TargetActivityFinished" and lost on
 * "TargetKilled": its time calculation is marked as run, its series told, what the assembler set
 * going cleaned up, and "MissionEnded" broadcast.
 */
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class GameManager : UnityPersistentSingleton<GameManager> {
		public Mission lastMission;

		private AbstractQuestAssembler questAssembler;
		private bool missionRunning;

		protected override void Awake() {
			base.Awake();
			Messenger.AddListener("MissionStop", OnMissionWon);
			Messenger.AddListener("TargetActivityFinished", OnMissionWon);
			Messenger.AddListener<TargetDeathEventArgs>("TargetKilled", OnTargetKilled);
		}

		public void PrepareMission(Mission mission) {
			lastMission = mission;
			Application.LoadLevelAsync(mission.Scene.Id);
		}

		/// <summary>
		/// Runs once the mission's scene is up. The placed characters hear "MissionStarted" in the
		/// frame they were made in, before their own Start.
		/// </summary>
		public void StartMission() {
			questAssembler = QuestAssemblerFactory.GetQuestAssembler(lastMission);
			questAssembler.Assemble();
			missionRunning = true;
			lastMission.TimeCalculationRun = false;

			Messenger.Broadcast<Mission>("MissionStarted", lastMission);
			lastMission.Series.OnMissionStart();

			ZombieSpawnManager spawnManager = FindObjectOfType(typeof(ZombieSpawnManager)) as ZombieSpawnManager;
			spawnManager.StartMission(lastMission);
			spawnManager.enabled = true;
		}

		public void PauseGame() {
			Messenger.Broadcast("GamePaused");
		}

		public void ResumeGame() {
			Messenger.Broadcast("GameResumed");
		}

		private void OnMissionWon() {
			EndMission(true);
		}

		private void OnTargetKilled(TargetDeathEventArgs e) {
			EndMission(false);
		}

		private void EndMission(bool missionSuccess) {
			if (!missionRunning) {
				return;
			}
			missionRunning = false;

			lastMission.TimeCalculationRun = true;
			lastMission.Series.OnMissionEnd(missionSuccess, lastMission);
			questAssembler.Cleanup();
			Messenger.Broadcast<MissionEndEventArgs>("MissionEnded", new MissionEndEventArgs(lastMission, missionSuccess));
		}

		void OnDestroy() {
			Messenger.RemoveListener("MissionStop", OnMissionWon);
			Messenger.RemoveListener("TargetActivityFinished", OnMissionWon);
			Messenger.RemoveListener<TargetDeathEventArgs>("TargetKilled", OnTargetKilled);
		}
	}
}
