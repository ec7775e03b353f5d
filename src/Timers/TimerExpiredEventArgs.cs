/*
 * Payload of a timer expiry event (see TimerExpiredHandler).
 */
using System;

namespace Cynora.Timers {
	public class TimerExpiredEventArgs : EventArgs {
	}
}
