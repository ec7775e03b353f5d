/*
 * The screens announced through "ScreenEnabled"/"ScreenDisabled", each a static instance with an
 * id and the friendly name the messages carry.
 */
namespace Cynora.ProjectZ {
	public class ScreenCode {
		public static readonly ScreenCode BeginMissionScreen = new ScreenCode("beginMissionScreen", "Begin Mission Screen");
		public static readonly ScreenCode EnergyRefillScreen = new ScreenCode("energyRefillScreen", "Energy Refill Screen");

		private ScreenCode(string id, string friendlyName) {
			Id = id;
			FriendlyName = friendlyName;
		}

		public string Id { get; private set; }

		public string FriendlyName { get; private set; }
	}
}
