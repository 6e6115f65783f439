/*
 * Signs the user in and returns their user id. It needs an internet connection, runs the sign-in,
 * and treats a user who is still not logged in afterwards as a cancellation. It then tries to
 * fetch extra user properties, but failing there is only logged. Finally it sends a signed-in
 * event carrying the user id and the UTC time, then serializes the id as the reply.
 */
using Microsoft.Extensions.Logging;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class LoginCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly IHttpService _httpService;
    private readonly ILogger<LoginCommand> _logger;
    private readonly INotificationService _notificationService;
    private readonly IRepository _repository;

    public LoginCommand(ILogger<LoginCommand> logger, SyncCommandHelper syncCommandHelper, IAuthService authService,
        IRepository repository, IHttpService httpService, INotificationService notificationService) : base(
        syncCommandHelper)
    {
        _logger = logger;
        _authService = authService;
        _repository = repository;
        _httpService = httpService;
        _notificationService = notificationService;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing LoginCommand sync");

        var isConnected = await _httpService.CheckInternetConnection();
        // Throws LoginNoInternetException before any sign-in attempt when the connectivity check
        // fails.
        if (!isConnected) throw new LoginNoInternetException();

        try
        {
            await _authService.SignIn(false);
        }
        catch (AuthenticationCancelledException exception)
        {
            throw exception;
        }

        // Sign-in can return without a logged-in user; that case throws the same cancellation
        // exception as an explicit cancel.
        if (!_authService.IsLoggedIn()) throw new AuthenticationCancelledException();

        try
        {
            var userModelResponse = await _repository.GetUserInfo(CommandId.ToString());
            _authService.SetExtraLocalUserProperties(userModelResponse);
        }
        catch (Exception e)
        {
            // Any exception while fetching or applying the extra properties is logged as a
            // warning, and the login still succeeds.
            _logger.LogWarning(e, "Could not fetch extra properties for user from cloud");
        }

        var responseData = new LoginResponseData
        {
            UserId = Guid.Parse(_authService.GetLocalUser().UserId)
        };

        var receiveLoginDto = new LoginEventDto
        {
            UserId = responseData.UserId,
            DateTime = DateTime.UtcNow
        };
        // The event goes out only after sign-in and the id parse succeed, carrying the same UserId
        // that is returned.
        _notificationService.SendMessage(NotificationActionMessage.SendUserSingedInEvent, receiveLoginDto);

        return Newtonsoft.Json.JsonConvert.SerializeObject(responseData);
    }
}
