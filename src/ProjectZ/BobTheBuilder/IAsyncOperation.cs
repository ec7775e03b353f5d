/*
 * Read-only view of an asynchronous task's progress and completion.
 */
namespace Cynora.ProjectZ.BobTheBuilder {
	public interface IAsyncOperation {
		float Progress { get; }

		bool Done { get; }
	}
}
