/*
 * Pushes OceanNext settings to the cloud after the login check. Entries whose key is null or empty
 * are removed before sending and added back as failed items. The reply therefore lists both
 * cloud-rejected entries and locally rejected ones.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

using System.Threading.Tasks;
using Newtonsoft.Json;
using OceanSync.Models.Helpers;
using Microsoft.Extensions.Logging;
using Interfaces;
using Core.DTOs.Cloud;
using Core.DTOs.OceanSync;
using Core.DTOs.OceanNext.Responses;
using Exceptions;

public class SetSettingsCommand : BaseSyncCommand
{
    private readonly IRepository _repository;
    private readonly IAuthService _authService;
    private readonly ILogger<SetSettingsCommand> _logger;

    public SetSettingsCommand(ILogger<SetSettingsCommand> logger, SyncCommandHelper syncCommandHelper, IRepository repository, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing set settings command");


        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();


        var commandDto = JsonConvert.DeserializeObject<SetSettingsCommandDto>(CommandRequestDto);

        // An empty settings list is rejected as a missing parameter.
        if (commandDto.OceanNextSettings.Count() == 0)
            throw new ArgumentException("Missing required parameter");

        // For example, settings A, one with key "", and B: the ""-keyed entry is moved here, A and
        // B are sent, and if the cloud fails B the result is B followed by the ""-keyed entry.
        var nullKeysItems = new List<OceanNextSetting>();
        nullKeysItems.AddRange(commandDto.OceanNextSettings.Where(x => x.Key == null || x.Key == "").ToList());
        // RemoveAll uses the same predicate as the copy above, so each entry ends up in exactly
        // one of the two lists.
        commandDto.OceanNextSettings.RemoveAll(x => x.Key == null || x.Key == "");

        var request = new SetSettingsRequest
        {
            OceanNextSettings = commandDto.OceanNextSettings,
        };

        // Do partial push to cloud
        SetSettingsResponseDto response = await _repository.SendSettings(request);

        var respData = new SetSettingsResponseData
        {
            FailedItems = response.FailedItems
        };

        // Locally rejected entries are appended after the cloud's own failures.
        respData.FailedItems.AddRange(nullKeysItems);

        return JsonConvert.SerializeObject(respData);
    }
}

/// <summary>
/// Returned to the caller as JSON, holding every setting that was not stored.
/// </summary>
public class SetSettingsResponseData
{
    public List<OceanNextSetting> FailedItems { get; set; }
}
