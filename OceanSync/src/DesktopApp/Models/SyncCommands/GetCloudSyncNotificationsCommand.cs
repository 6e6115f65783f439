/*
 * Returns cloud sync notifications from a local cache, refreshed first when the machine is online.
 * After the login check, the cache is updated from the cloud only if the internet check passes.
 * Offline, the command still answers from whatever is already cached. The CreatedAfter value from
 * the request JSON is passed to the repository query.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetCloudSyncNotificationsCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly CommandParser _commandParser;
    private readonly IHttpService _httpService;
    private readonly ILogger<GetCloudSyncNotificationsCommand> _logger;
    private readonly IRepository _repository;

    public GetCloudSyncNotificationsCommand(ILogger<GetCloudSyncNotificationsCommand> logger,
        SyncCommandHelper syncCommandHelper, IHttpService httpService,
        CommandParser commandParser, IAuthService authService, IRepository repository)
        : base(syncCommandHelper)
    {
        _logger = logger;
        _httpService = httpService;
        _commandParser = commandParser;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing GetCloudSyncNotifications Command");

        // Throws NotLoggedInToCloudWithOceanNextUserException when not signed in, before any
        // network or cache access.
        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        // The refresh runs before the read, so an online call returns the newly fetched data; a
        // failed connectivity check skips it without error.
        if (await _httpService.CheckInternetConnection())
            await _repository.UpdateLocalCloudSyncNotificationsCache(CommandId.ToString());

        var requestDto = JsonConvert.DeserializeObject<GetCloudSyncNotificationsCommandDto>(CommandRequestDto);
        var cloudSyncNotifications = _repository.GetCloudSyncNotifications(requestDto.CreatedAfter);

        return JsonConvert.SerializeObject(new GetCloudSyncNotificationsResponseData
        {
            CloudSyncNotifications = cloudSyncNotifications
        });
    }
}
