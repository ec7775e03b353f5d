/*
 * Outcome of a social action: a success flag plus message and error text.
 */
namespace Cynora.Social {
	/// <summary>
	/// Result of any action on social network(File name is named so as to match android plugin)
	/// </summary>
    public interface ISocialResult {
        bool Success { get; }
        string Message { get; }
        string Error { get; }
    }
}
