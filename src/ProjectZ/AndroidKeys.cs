/*
 * Exposes the Google Play license key constant through a read-only property.
 */
namespace Cynora.ProjectZ {
	public static class AndroidKeys {
		const string LICENSE_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		public static string LicenseKey {
			get {
				return LICENSE_KEY;
			}
		}
	}
}
