/*
 * Payload of "MissionEnded": the mission that ended and whether it was won.
 */
namespace Cynora.ProjectZ {
	public class MissionEndEventArgs {
		public MissionEndEventArgs(Mission mission, bool missionSuccess) {
			Mission = mission;
			MissionSuccess = missionSuccess;
		}

		public Mission Mission { get; private set; }
		public bool MissionSuccess { get; private set; }
	}
}
