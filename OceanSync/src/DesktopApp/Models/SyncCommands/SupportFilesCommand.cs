/*
 * Uploads a support zip file to the cloud. The JSON request carries the zip as a base64 string,
 * which is decoded to bytes and sent with the user id and name under the command id. The integer
 * id returned by the repository is wrapped in SupportFilesResponseData and serialized.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;
using Microsoft.Extensions.Logging;

using System.Threading.Tasks;
using Newtonsoft.Json;
using OceanSync.Models.Helpers;
using Interfaces;
using Core.DTOs.Cloud;
using Core.DTOs.OceanSync;
using Exceptions;


public class SupportFilesCommand : BaseSyncCommand
{

    private readonly ILogger<SupportFilesCommand> _logger;
    private readonly IRepository _repository;
    private readonly IAuthService _authService;

    public SupportFilesCommand(SyncCommandHelper syncCommandHelper, ILogger<SupportFilesCommand> logger, IRepository repository, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _repository = repository;
        _authService = authService;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing SuppertFiles command");

        var commandDto = JsonConvert.DeserializeObject<SupportFilesCommandDto>(CommandRequestDto);
        // Only a missing value is rejected here. An empty string decodes to zero bytes, and text
        // that is not valid base64 makes Convert.FromBase64String throw FormatException.
        if (commandDto.SupportZipFile == null)
            throw new ArgumentException("Could not find key SupportZipFile in json");

        var request = new SupportFileRequest
        {
            SourceFile = Convert.FromBase64String(commandDto.SupportZipFile),
            UserId = commandDto.UserId,
            Username = commandDto.Username
        };


        // The command id is passed with the upload, and the returned integer becomes
        // SupportFileId.
        var response = await _repository.SendSupportFile(request, CommandId.ToString());
        var respData = new SupportFilesResponseData
        {
            SupportFileId = response
        };

        return JsonConvert.SerializeObject(respData);
    }
}

/// <summary>
/// Response shape serialized back to the caller.
/// </summary>
public class SupportFilesResponseData
{
    public int SupportFileId { get; set; }
}
