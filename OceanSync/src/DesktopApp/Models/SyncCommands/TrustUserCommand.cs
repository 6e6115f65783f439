/*
 * Forwards a list of users to trust to the MyBox service. It requires an OceanNext login,
 * deserializes the request, and wraps its TrustUsers in a TrustUserRequest sent under the command
 * id. The cloud response is returned as JSON. A null request or a null response raises an
 * exception instead.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

using System.Threading.Tasks;
using Newtonsoft.Json;
using OceanSync.Models.Helpers;
using Microsoft.Extensions.Logging;
using Interfaces;
using Core.DTOs.Cloud;
using Core.DTOs.OceanSync;
using Exceptions;
using Microsoft.Extensions.Configuration;

public class TrustUserCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly ILogger<TrustUserCommand> _logger;
    private readonly IMyBoxService _myBoxService;

    public TrustUserCommand(ILogger<TrustUserCommand> logger, SyncCommandHelper syncCommandHelper, IMyBoxService myBoxService, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _myBoxService = myBoxService;
        _authService = authService;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing TrustUserCommand command");

        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        TrustUserCommandDto requestParams = JsonConvert.DeserializeObject<TrustUserCommandDto>(CommandRequestDto);
        // This catches a body that deserializes to null. A present request whose TrustUsers is
        // null or empty is passed on as is.
        if (requestParams == null)
            throw new ArgumentException("Missing required parameter: TrustUsers List");

        var requestDto = new TrustUserRequest
        {
            TrustUsers = requestParams.TrustUsers
        };

        //  Execute command
        TrustUserResponse responseData = await _myBoxService.TrustUser(requestDto, CommandId.ToString());
        // A null reply from the service is turned into a generic exception so callers never
        // receive the JSON text "null".
        if (responseData == null)
            throw new Exception("Unexpected error. Received null from Cloud.");

        return JsonConvert.SerializeObject(responseData);

    }
}
