namespace Cynora.Notifications {
    /// <summary>
    /// Notification Clicked Event Handler
    /// </summary>
    public delegate void NotificationClickedHandler(NotificationsManager o, NotificationClickedEventArgs e);
    
    /// <summary>
    /// Notification Fired Event Handler
    /// </summary>
    public delegate void NotificationFiredHandler(NotificationsManager o, NotificationFiredEventArgs e);
}
