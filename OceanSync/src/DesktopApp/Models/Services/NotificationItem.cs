/*
 * Describes one notification: display text and icon, an optional action, and flags for alerting,
 * showing the window and closing when the next notification arrives. Text and icon can be edited
 * later; the flags, action and Id are fixed at construction.
 */
using System;

namespace OceanSync.DesktopApp.Models.Services
{
    public class NotificationItem
    {

        public string Title { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }

        public Action NotificationAction { get; }

        public bool IsAlert {  get; }

        public bool ShowWindow { get; }

        public bool CloseOnNextMessage { get; }

        public Guid Id { get; }

        public NotificationItem(string title,
                                string description,
                                string icon,
                                Action notificationAction = null,
                                bool isAlert = false, 
                                bool showWindow = true,
                                bool closeOnNextMessage = false)
        { 
            this.Title = title; 
            this.Description = description; 
            this.Icon = icon;
            this.NotificationAction = notificationAction;
            this.IsAlert = isAlert; 
            this.ShowWindow = showWindow;
            this.CloseOnNextMessage = closeOnNextMessage;
            // A fresh Guid per instance means two items with identical text are still distinct
            // keys.
            Id = Guid.NewGuid();
        }

    }
}
