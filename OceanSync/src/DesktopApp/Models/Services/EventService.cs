/*
 * Forwards selected notification-service messages to the OceanNext connection as named command
 * events. The constructor subscribes to MessageSent, so forwarding starts once an instance exists.
 * For each listed action, the handler has the factory build a command event from the message's
 * parameter and sends it under the event name the factory chose. Other action messages are
 * ignored.
 */
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Interfaces;
using System;


namespace OceanSync.DesktopApp.Models.Services
{

    public class EventService
    {
        private readonly IOceanNextConnectionClient _oceanNextConnectionClient;
        private readonly INotificationService _notificationService;
        private readonly EventCommandFactory _eventCommandFactory;

        public EventService(IOceanNextConnectionClient oceanNextConnectionClient,
                                                            INotificationService notificationService,
                                                            EventCommandFactory eventCommandFactory)
        {
            _oceanNextConnectionClient = oceanNextConnectionClient;
            _notificationService = notificationService;
            _eventCommandFactory = eventCommandFactory;
            _notificationService.MessageSent += MessageSent;
        }

        /// <summary>
        /// async void: the notification service does not await it, so exceptions from the cast, the
        /// factory or the send are not returned to the code raising the event.
        /// </summary>
        private async void MessageSent(object sender, MessageHubEventArgs args)
        {

            switch (args.ActionMessage)
            {
                case NotificationActionMessage.SendMyBoxPullProgressEvent:
                case NotificationActionMessage.SendMyBoxPushProgressEvent:
                case NotificationActionMessage.SendMyBoxPushCompleteEvent:
                case NotificationActionMessage.SendMyBoxDatabaseUpdateCompleteEvent:
                case NotificationActionMessage.SendUserSingedInEvent:
                case NotificationActionMessage.SendUserSignedOutEvent:
                case NotificationActionMessage.SendMyBoxPushStoppedEvent:
                case NotificationActionMessage.SendMyBoxPullStoppedEvent:
                case NotificationActionMessage.SendMyBoxShareStoppedEvent:
                case NotificationActionMessage.SendMyBoxPullCompleteEvent:
                case NotificationActionMessage.SendMyBoxShareCompleteEvent:

                    // For these actions, Parameter must be a BaseCommandEventDto or derived type,
                    // otherwise the cast throws; null passes the cast unchanged.
                    var eventItem = _eventCommandFactory.CreateCommandEvent(args.ActionMessage, (BaseCommandEventDto)args.Parameter);
                    await _oceanNextConnectionClient.SendEventItem(eventItem.CommandEvent, eventItem.EventName);
                    break;



            }

        }
    }
}
