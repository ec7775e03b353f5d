/*
 * Calls into the device's own social features. SharePost opens the share sheet with the text.
 */
namespace Cynora.Social {
	public static class SocialNativeBridge {
		public static void SharePost(string text) {
			ShareSheet.Share(text);
		}
	}
}
