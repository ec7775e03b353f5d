/*
 * Source of timer expiry events (see TimerExpiredHandler).
 */
namespace Cynora.Timers {
	public class TimerManager {
	}
}
