/*
 * Turns a notification message kind into the event name under which an already-built event DTO is
 * sent, and returns the DTO unchanged alongside that name. The name comes only from the message;
 * the DTO's own type plays no part in choosing it.
 */
using Microsoft.Extensions.Logging;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;

namespace OceanSync.DesktopApp.Models.Factories
{
    /// <summary>
    /// Pairs an event DTO with the event name it is posted under.
    /// </summary>
    public class EventCommandFactory
    {
        private readonly ILogger<EventCommandFactory> _logger;

        public EventCommandFactory(ILogger<EventCommandFactory> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The event name is the name of the message's event DTO without "Dto"; the companion
        /// receives it at event/{EventName}.
        /// </summary>
        public (ICommandEvent CommandEvent, string EventName) CreateCommandEvent(NotificationActionMessage message, BaseCommandEventDto eventDto)
        {
            // Each listed message maps to a fixed name, and the two account messages map to
            // LoginEvent and LogoutEvent rather than to a name taken from the message. Any value
            // without an arm here throws ArgumentOutOfRangeException carrying that value, so no
            // tuple is produced.
            var eventName = message switch
            {
                NotificationActionMessage.SendMyBoxPullProgressEvent => "MyBoxPullProgressEvent",
                NotificationActionMessage.SendMyBoxPushProgressEvent => "MyBoxPushProgressEvent",
                NotificationActionMessage.SendMyBoxPushCompleteEvent => "MyBoxPushCompleteEvent",
                NotificationActionMessage.SendMyBoxDatabaseUpdateCompleteEvent => "MyBoxDatabaseUpdateCompleteEvent",
                NotificationActionMessage.SendUserSingedInEvent => "LoginEvent",
                NotificationActionMessage.SendUserSignedOutEvent => "LogoutEvent",
                NotificationActionMessage.SendMyBoxPushStoppedEvent => "MyBoxPushStoppedEvent",
                NotificationActionMessage.SendMyBoxPullStoppedEvent => "MyBoxPullStoppedEvent",
                NotificationActionMessage.SendMyBoxShareStoppedEvent => "MyBoxShareStoppedEvent",
                NotificationActionMessage.SendMyBoxPullCompleteEvent => "MyBoxPullCompleteEvent",
                NotificationActionMessage.SendMyBoxShareCompleteEvent => "MyBoxShareCompleteEvent",
                _ => throw new ArgumentOutOfRangeException(nameof(message), message, "No event for this message")
            };

            // The DTO is passed through as the ICommandEvent half of the tuple without any
            // validation.
            return (eventDto, eventName);
        }
    }
}
