/*
 * Returns news items from a local cache, refreshed from the cloud first when an internet check
 * passes. Unlike the other cloud-reading commands here, it does not check for a login. The
 * LastModified value from the request is passed to the repository query.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetNewsCommand : BaseSyncCommand
{
    private readonly IHttpService _httpService;
    private readonly ILogger<GetNewsCommand> _logger;
    private readonly IRepository _repository;

    public GetNewsCommand(ILogger<GetNewsCommand> logger, SyncCommandHelper syncCommandHelper, IRepository repository,
        IHttpService httpService) : base(syncCommandHelper)
    {
        _logger = logger;
        _repository = repository;
        _httpService = httpService;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing get news command");

        // Offline, the refresh is skipped and the news below comes from the existing cache.
        if (await _httpService.CheckInternetConnection())
            await _repository.UpdateLocalNewsCache(CommandId.ToString());

        var requestDto = JsonConvert.DeserializeObject<GetNewsCommandDto>(CommandRequestDto);
        var news = _repository.GetNews(requestDto.LastModified);

        return JsonConvert.SerializeObject(new GetNewsResponseData { NewsResponses = news });
    }
}
