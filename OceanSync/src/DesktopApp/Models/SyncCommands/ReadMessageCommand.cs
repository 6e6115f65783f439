/*
 * Marks messages as read in the cloud and then refreshes the local message cache. After the login
 * check it deserializes the request and rejects an empty UserId. It copies the user, platform and
 * message list into a ReadMessageRequest and returns the response of the mark-as-read call as
 * JSON.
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


public class ReadMessageCommand : BaseSyncCommand
{
    private readonly IRepository _repository;
    private readonly IAuthService _authService;
    private readonly ILogger<ReadMessageCommand> _logger;

    public ReadMessageCommand(ILogger<ReadMessageCommand> logger, SyncCommandHelper syncCommandHelper, IRepository repository, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing ReadMessage command");

       
        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        var commandDto = JsonConvert.DeserializeObject<ReadMessageCommandDto>(CommandRequestDto);


        // User id not set
        if (commandDto.UserId == Guid.Empty)
            throw new ArgumentException("Missing required parameter");

        var request = new ReadMessageRequest
        {
            UserId = commandDto.UserId,
            MessagePlatform = commandDto.MessagePlatform,
            MessagesToRead = commandDto.MessagesToRead,
        };


        // Do partial push to cloud
        ReadMessageResponseDto response = await _repository.SetReadMessage(request);

        // Get updated messeges from cloud
        await _repository.UpdateLocalMessagesCache(CommandId.ToString());

        return JsonConvert.SerializeObject(response);
    }
}
