/*
 * The sender and payloads named by the notification event handlers in NotificationsManager.cs.
 */
using System;

namespace Cynora.Notifications {
	public class NotificationsManager {
	}

	public class NotificationClickedEventArgs : EventArgs {
	}

	public class NotificationFiredEventArgs : EventArgs {
	}
}
