/*
 * Returns cloud messages from a local cache, refreshed from the cloud first when an internet check
 * passes. A login is required. The request JSON gives Unread, Count and LastModified, plus
 * Categories, which is itself a JSON array held in a string. Those four values are passed straight
 * to the repository query, and missing categories select a default set.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetMessagesCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly CommandParser _commandParser;
    private readonly IHttpService _httpService;
    private readonly ILogger<GetMessagesCommand> _logger;
    private readonly IRepository _repository;

    public GetMessagesCommand(ILogger<GetMessagesCommand> logger, SyncCommandHelper syncCommandHelper,
        IHttpService httpService,
        CommandParser commandParser, IAuthService authService, IRepository repository) : base(syncCommandHelper)
    {
        _logger = logger;
        _httpService = httpService;
        _commandParser = commandParser;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing get messages command");

        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        // Offline, the refresh is skipped and the query below reads the existing cache.
        if (await _httpService.CheckInternetConnection())
            await _repository.UpdateLocalMessagesCache(CommandId.ToString());

        var requestDto = JsonConvert.DeserializeObject<GetMessagesCommandDto>(CommandRequestDto);
        var messageCategories = new List<CloudMessageCategory>();
        // Categories is a nested JSON string: for example "[\"Alarm\"]" limits the query to
        // alarms, while null or "" selects Misc, Notification and Alarm.
        if (string.IsNullOrEmpty(requestDto.Categories))
            messageCategories = new List<CloudMessageCategory>
            {
                CloudMessageCategory.Misc,
                CloudMessageCategory.Notification,
                CloudMessageCategory.Alarm
            };
        else
            messageCategories = JsonConvert.DeserializeObject<List<CloudMessageCategory>>(requestDto.Categories);
        var cloudMessages =
            _repository.GetMessages(requestDto.Unread, requestDto.Count, requestDto.LastModified, messageCategories);

        return JsonConvert.SerializeObject(new GetMessagesResponseData { CloudMessages = cloudMessages });
    }
}
