/*
 * Signs a user in with the username and password carried in the inherited JSON request and reports
 * the signed-in user's id. Execute checks connectivity first, deserializes the request, signs in
 * through the auth service and confirms the login took effect. It then tries to add cloud profile
 * data to the local user, broadcasts a sign-in event with the user id and current UTC time, and
 * returns the id serialized as JSON.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class LoginPasswordCommand: BaseSyncCommand
    {
        private readonly ILogger<LoginPasswordCommand> _logger;
        private readonly IAuthService _authService;
        private readonly IRepository _repository;
        private readonly IHttpService _httpService;
        private readonly INotificationService _notificationService;

        public LoginPasswordCommand(
            ILogger<LoginPasswordCommand> logger, 
            SyncCommandHelper syncCommandHelper,
            IAuthService authService, IRepository repository
            , IHttpService httpService
            , INotificationService notificationService) : base(syncCommandHelper)
        {
            _logger = logger;
            _authService = authService;
            _repository = repository;
            _httpService = httpService;
            _notificationService = notificationService;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing LoginPasswordCommand sync");

            // Runs before parsing or signing in, so an offline machine fails with
            // LoginNoInternetException and no credentials are sent.
            var isOnline = await _httpService.CheckInternetConnection();

            if (!isOnline)
            {
                throw new LoginNoInternetException();
            }

            var commandDto = JsonConvert
                .DeserializeObject<LoginPasswordCommandRequest>(CommandRequestDto);

            await _authService.SignInPassword(commandDto.Username, commandDto.Password);

            // Success is judged by the auth service's login state after the call, not by anything
            // SignInPassword returns; no logged-in user means AuthenticationCancelledException.
            if (!_authService.IsLoggedIn())
            {
                throw new AuthenticationCancelledException();
            }

            // Extra user properties are best effort: any exception is logged as a warning and the
            // login still succeeds with the local user as it stands.
            try
            {
                var userModelResponse = await _repository.GetUserInfo(CommandId.ToString());
                _authService.SetExtraLocalUserProperties(userModelResponse);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Could not fetch extra properties for user from cloud");
            }

            // Guid.Parse throws if the local user's UserId is null or not a valid Guid.
            var sucessResponse = new LoginResponseData
            {
                UserId = Guid.Parse(_authService.GetLocalUser().UserId!)   
            };

            var loginEvent = new LoginEventDto { UserId = sucessResponse.UserId, DateTime = DateTime.UtcNow };

            // The event carries the same UserId that the caller receives.
            _notificationService.SendMessage(NotificationActionMessage.SendUserSingedInEvent, loginEvent);

            return JsonConvert.SerializeObject(sucessResponse);
        }
    }

    public class LoginPasswordResponseData
    {
        public Guid UserId { get; set; }
    }
}
