/*
 * Registers a GUI device with the cloud and returns the integer id that comes back. A login is
 * required. The request JSON must carry a GuiDevice whose Name, FingerPrint and UserId are all
 * non-empty, and a missing timestamp is filled in before sending.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GuiDevicesCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly ILogger<GuiDevicesCommand> _logger;
    private readonly IRepository _repository;

    public GuiDevicesCommand(ILogger<GuiDevicesCommand> logger, SyncCommandHelper syncCommandHelper,
        IRepository repository, IAuthService authService) : base(syncCommandHelper)
    {
        _logger = logger;
        _authService = authService;
        _repository = repository;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing GuiDevices command");

        // Check is user is logged in, otherwise throw exception
        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        var guiDeviceDto = JsonConvert.DeserializeObject<GuiDevicesCommandDto>(CommandRequestDto);
        // An empty or null value in any of these three fields throws ArgumentException before
        // anything is sent.
        if (string.IsNullOrEmpty(guiDeviceDto.GuiDevice.Name) ||
            string.IsNullOrEmpty(guiDeviceDto.GuiDevice.FingerPrint) ||
            string.IsNullOrEmpty(guiDeviceDto.GuiDevice.UserId)) throw new ArgumentException("Missing required parameter");

        // An unset DateTime deserializes as DateTime.MinValue, and that is replaced with the
        // current UTC time.
        if (guiDeviceDto.GuiDevice.DateTime == DateTime.MinValue) guiDeviceDto.GuiDevice.DateTime = DateTime.UtcNow;

        var guiDeviceId = await _repository.SendGuiDevice(guiDeviceDto.GuiDevice, CommandId.ToString());

        return JsonConvert.SerializeObject(new GuiDevicesResponseData
        {
            GuiDeviceId = guiDeviceId
        });
    }
}
