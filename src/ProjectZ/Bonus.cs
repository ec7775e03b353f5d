/*
 * A bonus granted with an updated online-arena record; only passed to record handlers and logged.
 */
namespace Cynora.ProjectZ {
	public class Bonus {
	}
}
