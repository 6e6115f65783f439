/*
 * Contract for a notification hub: callers add, remove and refresh NotificationItem entries, set a
 * status title and icon, send action messages and ask for the window to be shown. Alongside these
 * methods it exposes events named for the same changes, plus AlertChanged, for UI listeners to
 * subscribe to.
 */
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface INotificationService
    {
        event AddInfoEventHandler InfoAdded;
        event RemoveInfoEventHandler InfoRemoved;
        event UpdateInfoEventHandler InfoUpdated;
        event StatusEventHandler StatusChanged;
        event AlertEventHandler AlertChanged;
        event RequestShowWindowEventHandler ShowWindowRequested;
        event MessageHubEventHandler MessageSent;

        bool AlertEnabled { get; }

        /// <summary>
        /// Every parameter after the icon is optional; the flags default to false except closeable,
        /// which defaults to true. The returned item is what RemoveNotification and
        /// RefreshNotification later take.
        /// </summary>
        NotificationItem AddNotification(string title, string description, string icon,
            Action? notificationAction = null, bool isAlert = false, bool showWindow = false, bool forceAdd = false,
            bool closeOnNextMessage = false, bool closeable = true, bool showIndeterminateProgressBar = false);

        NotificationItem RemoveNotification(NotificationItem notificationItem);
        NotificationItem RefreshNotification(NotificationItem notificationItem);

        void SetStatus(string title, string icon);
        void SendMessage(NotificationActionMessage actionMessage);
        void SendMessage(NotificationActionMessage actionMessage, object parameter);
        List<NotificationItem> GetAllNotificationItems();
        void ShowWindow();

        /// <summary>
        /// The delegate types are nested in the interface, so handlers refer to them as
        /// INotificationService.AddInfoEventHandler and so on.
        /// </summary>
        public delegate void AddInfoEventHandler(object sender, AddNotificationEventArgs args);

        public delegate void AlertEventHandler(object sender, AlertEventArgs args);

        public delegate void MessageHubEventHandler(object sender, MessageHubEventArgs args);

        public delegate void RemoveInfoEventHandler(object sender, RemoveNotificationEventArgs args);

        public delegate void RequestShowWindowEventHandler(object sender, EventArgs args);

        public delegate void StatusEventHandler(object sender, StatusEventArgs args);

        public delegate void UpdateInfoEventHandler(object sender, UpdateNotificationEventArgs args);
    }
}
