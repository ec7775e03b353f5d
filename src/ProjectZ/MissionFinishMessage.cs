/*
 * The texts shown when a mission of one type is won or lost, read from a region's
 * missionFinishMessages entry ({"missionType", "success", "failure"}); types with no entry use
 * DefaultFinishMessage.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class MissionFinishMessage {
		public static readonly MissionFinishMessage DefaultFinishMessage = new MissionFinishMessage("Mission accomplished", "Mission failed");

		private MissionFinishMessage(string successText, string failureText) {
			SuccessText = successText;
			FailureText = failureText;
		}

		public string SuccessText { get; private set; }
		public string FailureText { get; private set; }

		public static MissionFinishMessage BuildFinishMessage(Hashtable entry) {
			return new MissionFinishMessage(entry["success"] as string, entry["failure"] as string);
		}
	}
}
