/*
 * Event argument types that carry a payload from event raisers to handlers for notifications,
 * status and alert display, message hub actions, queue items and startup messages. Each value is
 * set in a constructor and exposed read-only, except MessageHubEventArgs.Parameter, which can also
 * be set afterwards.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.DesktopApp.Models.EventArguments;

public class RemoveNotificationEventArgs : EventArgs
{
    public NotificationItem NotificationItem { get; }

    public RemoveNotificationEventArgs(NotificationItem notificationItem)
    {
        NotificationItem = notificationItem;
    }
}

public class UpdateNotificationEventArgs : EventArgs
{
    public NotificationItem NotificationItem { get; }

    public UpdateNotificationEventArgs(NotificationItem notificationItem)
    {
        NotificationItem = notificationItem;
    }
}

public class StatusEventArgs : EventArgs
{
    public string Title { get; }
    public string Icon { get; }

    public StatusEventArgs(string title, string icon)
    {
        Title = title;
        Icon = icon;
    }
}

public class AlertEventArgs : EventArgs
{
    public bool IsAlert { get; }
    public string Tooltip { get; }

    /// <summary>
    /// The tooltip defaults to null, so callers that only toggle the alert state can leave it out.
    /// </summary>
    public AlertEventArgs(bool isAlert, string tooltip = null)
    {
        IsAlert = isAlert;
        Tooltip = tooltip;
    }
}

public class MessageHubEventArgs : EventArgs
{
    public NotificationActionMessage ActionMessage { get; }
    public object Parameter { get; set; }

    public MessageHubEventArgs(NotificationActionMessage actionMessage)
    {
        ActionMessage = actionMessage;
    }

    /// <summary>
    /// Chains to the single-argument constructor so ActionMessage is assigned in one place, then
    /// sets Parameter; with the other constructor, Parameter stays null unless set later.
    /// </summary>
    public MessageHubEventArgs(NotificationActionMessage actionMessage, object parameter)
        : this(actionMessage)
    {
        Parameter = parameter;
    }
}

public class QueueItemEventArgs : EventArgs
{
    public OceanQueueItem QueueItem { get; }

    public QueueItemEventArgs(OceanQueueItem queueItem)
    {
        QueueItem = queueItem;
    }
}

public class OceanSyncAlertEventArgs : EventArgs
{
    public Alerts Alert { get; }

    public OceanSyncAlertEventArgs(Alerts alert)
    {
        Alert = alert;
    }
}

public class OceanSyncStartEventArgs : EventArgs
{
    public string Message { get; }

    public OceanSyncStartEventArgs(string message)
    {
        Message = message;
    }
}
