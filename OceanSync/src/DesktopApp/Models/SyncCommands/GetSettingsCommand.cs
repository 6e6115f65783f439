/*
 * Fetches settings through the repository for a signed-in user and returns only their
 * OceanNextSettings list. Unlike the message and news commands, it makes no connectivity check and
 * no cache refresh here, so how it behaves offline is up to the repository call.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetSettingsCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly ILogger<GetSettingsCommand> _logger;
    private readonly IRepository _repository;

    public GetSettingsCommand(ILogger<GetSettingsCommand> logger, SyncCommandHelper syncCommandHelper,
        IRepository repository, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing get settings command");
        // Check is user is logged in, otherwise throw exception
        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        // CommandId goes to the repository as a string; any failure in this call propagates out of
        // Execute.
        var getSettingsResponseDto = await _repository.GetSettings(CommandId.ToString());

        return JsonConvert.SerializeObject(new GetSettingsResponseData
        {
            OceanNextSettings = getSettingsResponseDto.OceanNextSettings
        });
    }
}
