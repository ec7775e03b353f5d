/*
 * Stand-in for the device's native share sheet (the Android share intent the game's native plugin
 * opens). It records the text it was handed instead of showing it.
 */
public static class ShareSheet {
	/// <summary>
	/// Stand-in only: the text of the last share, null before any.
	/// </summary>
	public static string LastSharedText { get; private set; }

	public static void Share(string text) {
		LastSharedText = text;
	}
}
