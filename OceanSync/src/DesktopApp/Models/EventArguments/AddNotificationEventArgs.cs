/*
 * Event data that carries one NotificationItem, set once in the constructor and exposed read-only.
 */
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.DesktopApp.Models.EventArguments;

public class AddNotificationEventArgs : EventArgs
{
    public NotificationItem NotificationItem { get; }

    public AddNotificationEventArgs(NotificationItem notificationItem)
    {
        NotificationItem = notificationItem;
    }
}
