/*
 * Signs the current user out and announces it: Execute awaits the auth service's sign-out, then
 * sends a signed-out event stamped with the current UTC time and returns an empty string as the
 * command result.
 */
using Microsoft.Extensions.Logging;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class LogoutCommand: BaseSyncCommand
    {
        private readonly ILogger<LogoutCommand> _logger;
        private readonly IAuthService _authService;
        private readonly INotificationService _notificationService;

        public LogoutCommand(
            ILogger<LogoutCommand> logger, 
            SyncCommandHelper syncCommandHelper, IAuthService authService, INotificationService notificationService) : base(syncCommandHelper)
        {
            _logger = logger;
            _authService = authService;
            _notificationService = notificationService;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing LogoutCommand sync");

            await _authService.SignOut();

            // The event is built only after SignOut completes, so if SignOut throws, no event goes
            // out.
            var logoutEvent = new LogoutEventDto { DateTime = System.DateTime.UtcNow };

            _notificationService.SendMessage(NotificationActionMessage.SendUserSignedOutEvent, logoutEvent);

            // No payload is returned; callers get an empty string rather than JSON.
            return string.Empty;
        }
    }
}
