/*
 * Keeps the app's open notifications keyed by Id in insertion order and announces each change
 * through events raised synchronously on the caller's thread. Add, refresh and remove change the
 * dictionary, raise the matching event, then call UpdateAlerts, which raises AlertChanged only
 * when the newest alert item differs from the one last reported or no alert is left. Status,
 * show-window and message calls only forward their arguments to events.
 */
using Microsoft.Extensions.Logging;
using CoreNotificationActionMessage = OceanSync.Core.Enums.NotificationActionMessage;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using INotificationService = OceanSync.DesktopApp.Models.Interfaces.INotificationService;

namespace OceanSync.DesktopApp.Models.Services
{
    public class NotificationService : INotificationService
    {
        #region Private Members

        private readonly ILogger<NotificationService> _logger;
        /// <summary>
        /// Keys are item Ids; the insertion order is what makes the last alert item the newest one.
        /// </summary>
        private readonly OrderedDictionary<Guid, NotificationItem> _notificationItems;
        private bool _alertEnabled;
        /// <summary>
        /// The alert last reported through AlertChanged, kept so the same alert is not announced
        /// twice.
        /// </summary>
        private NotificationItem _lastAlertNotification;

        #endregion
        #region Public Events

        public event INotificationService.AddInfoEventHandler InfoAdded;

        public event INotificationService.RemoveInfoEventHandler InfoRemoved;

        public event INotificationService.UpdateInfoEventHandler InfoUpdated;

        public event INotificationService.StatusEventHandler StatusChanged;

        public event INotificationService.AlertEventHandler AlertChanged;

        public event INotificationService.RequestShowWindowEventHandler ShowWindowRequested;

        public event INotificationService.MessageHubEventHandler MessageSent;

        #endregion
        #region Public Accessors

        public bool AlertEnabled => _alertEnabled;

        #endregion

        #region Constructors

        public NotificationService(ILogger<NotificationService> logger) 
        {
            _logger = logger;
            _notificationItems = new OrderedDictionary<Guid, NotificationItem>();
            _alertEnabled = false;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Looks the item up by Id and returns null if it is not stored; otherwise removes it,
        /// raises InfoRemoved with the stored instance, rechecks alerts and returns the argument it
        /// was given.
        /// </summary>
        public NotificationItem RemoveNotification(NotificationItem notificationItem)
        {

            if (!_notificationItems.ContainsKey(notificationItem.Id))
            {
                return null;
            }

            var notificationToRemove = _notificationItems[notificationItem.Id];

            _notificationItems.Remove(notificationToRemove.Id);

            var args = new RemoveNotificationEventArgs(notificationToRemove);
            
            OnNotificationRemoved(args);

            UpdateAlerts();

            return notificationItem;
        }

        /// <summary>
        /// An unknown Id is added without the duplicate check, cleanup or window request that
        /// AddNotification does. A known Id only raises InfoUpdated with the stored instance, which
        /// is never replaced, so edits belong on that instance.
        /// </summary>
        public NotificationItem RefreshNotification(NotificationItem notificationItem)
        {
            if (!_notificationItems.ContainsKey(notificationItem.Id))
            {
                _notificationItems.Add(notificationItem.Id, notificationItem);

                var args = new AddNotificationEventArgs(notificationItem);
                
                OnNotificationAdded(args);

                UpdateAlerts();

                return notificationItem;
            }

            var refreshNotificationArgs = new UpdateNotificationEventArgs(_notificationItems[notificationItem.Id]);

            OnNotificationUpdated(refreshNotificationArgs);

            UpdateAlerts();

            return notificationItem;
        }

        /// <summary>
        /// Returns a copy in insertion order, so callers can't change the stored set through it.
        /// </summary>
        public List<NotificationItem> GetAllNotificationItems()
        {
            return _notificationItems.Values.ToList();
        }

        public void ShowWindow()
        {
            OnShowWindowRequested();
        }

        public NotificationItem AddNotification(string title, string description, string icon, System.Action notificationAction = null, bool isAlert = false, bool showWindow = false, bool forceAdd = false,
            bool closeOnNextMessage = false, bool closeable = true, bool showIndeterminateProgressBar = false)
        {

            // Duplicates are judged by Title and Description only: adding Sync/Done twice returns
            // the first item without raising any event, whatever the icon or flags.
            var existingNotificationItem = _notificationItems.Values.FirstOrDefault(info => info.Title == title && info.Description == description);

            if (existingNotificationItem is not null && !forceAdd)
            {
                return existingNotificationItem;
            }

            var notificationItem = new NotificationItem(title, description, icon, notificationAction, isAlert, showWindow,
                closeOnNextMessage);

            // Items marked closeOnNextMessage go away when the next notification is added.
            foreach (var itemToClose in _notificationItems.Values.Where(x => x.CloseOnNextMessage).ToList())
            {
                // The list copy above lets RemoveNotification change the dictionary during the
                // loop; each removal raises its own InfoRemoved and alert check.
                RemoveNotification(itemToClose);
            }

            // Adding only after the cleanup keeps a new close-on-next item from removing itself.
            _notificationItems.Add(notificationItem.Id, notificationItem);

            var args = new AddNotificationEventArgs(notificationItem);

            OnNotificationAdded(args);

            UpdateAlerts();

            // The window is requested after InfoAdded, so listeners already hold the new item.
            if (notificationItem.ShowWindow)
                ShowWindow();

            return notificationItem;

        }

        public void SetStatus(string title, string icon)
        {
            var args = new StatusEventArgs(title, icon);
            
            OnStatusChanged(args);
        }

        /// <summary>
        /// Logs, then raises MessageSent; the overload below adds an object parameter to the same
        /// event arguments.
        /// </summary>
        public void SendMessage(CoreNotificationActionMessage actionMessage)
        {
            _logger.LogDebug($"Sending Notification Message: {actionMessage.ToString()}");

            var args = new MessageHubEventArgs(actionMessage);
            
            OnMessageSent(args);
        }

        public void SendMessage(CoreNotificationActionMessage actionMessage, object parameter)
        {
            _logger.LogDebug($"Sending Notification Message: {actionMessage.ToString()}");

            var args = new MessageHubEventArgs(actionMessage, parameter);
            
            OnMessageSent(args);
        }

        #endregion

        #region Helper Methods
        
        /// <summary>
        /// Example: with alert items A then C stored, removing C raises AlertChanged(true, A's
        /// title); removing A then raises AlertChanged(false, null). Adding a non-alert item raises
        /// nothing.
        /// </summary>
        private void UpdateAlerts()
        {
            // LastOrDefault relies on the OrderedDictionary keeping insertion order, also after
            // removals.
            var lastAlertItem = _notificationItems.Values.LastOrDefault(ni => ni.IsAlert);

            if (lastAlertItem == null)
            {
                if (_lastAlertNotification != null)
                {
                    _lastAlertNotification = null;
                    var clearAlertArgs = new AlertEventArgs(false, null);
                    OnAlertChanged(clearAlertArgs);
                }
            }
            else if (_lastAlertNotification == null || _lastAlertNotification.Id != lastAlertItem.Id)
            {
                // The comparison is by Id, so retitling the same alert item and refreshing it does
                // not raise AlertChanged again.
                _lastAlertNotification = lastAlertItem;
                var alertArgs = new AlertEventArgs(true, lastAlertItem.Title);
                OnAlertChanged(alertArgs);
            }
        }

        #endregion

        #region Event Invocators

        /// <summary>
        /// A handler that throws stops the calling method after the dictionary has already changed,
        /// so later steps such as UpdateAlerts are skipped.
        /// </summary>
        protected virtual void OnStatusChanged(StatusEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        protected virtual void OnNotificationAdded(AddNotificationEventArgs e)
        {
            InfoAdded?.Invoke(this, e);
        }

        protected virtual void OnNotificationRemoved(RemoveNotificationEventArgs e)
        {
            InfoRemoved?.Invoke(this, e);
        }

        protected virtual void OnNotificationUpdated(UpdateNotificationEventArgs e)
        {
            InfoUpdated?.Invoke(this, e);
        }

        protected virtual void OnAlertChanged(AlertEventArgs args)
        {
            AlertChanged?.Invoke(this, args);
        }

        protected virtual void OnShowWindowRequested()
        {
            ShowWindowRequested?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnMessageSent(MessageHubEventArgs args)
        {
            MessageSent?.Invoke(this, args);
        }

        #endregion

        
    }
}
