/*
 * Shares the entities named in the command request with other users through the MyBox service. The
 * whole run holds the OceanSyncIsSyncing mutex, which the finally block releases on every path
 * once the mutex has been created. It repeats the database file, schema version and login checks
 * used by the restart command, then checks for an active MyBox subscription and an activated
 * device. If either is missing, it returns a status-only response without calling the service.
 * Otherwise it deserializes the request, calls ShareEntity with the local user's id and email, and
 * stamps both statuses as active. Both paths send a share-complete notification before returning
 * JSON.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OceanSync.Models.Helpers;
using Microsoft.Extensions.Logging;
using Core.DTOs.Cloud;
using Core.DTOs.OceanSync;
using Core.DTOs.OceanNext.Responses;
using Core.Enums;
using Interfaces;
using Services;
using Core.Data.Entities;
using Core.DTOs.OceanNext.Events;
using Core.Data;
using Microsoft.EntityFrameworkCore;
using Core.Helper;
using Exceptions;
using Helper;
using Microsoft.Extensions.Configuration;


/// <summary>
/// Both statuses start as Unknown and the list starts empty, so a fresh instance serializes with a
/// non-null SharedWithUsersStatus.
/// </summary>
public class MyBoxShareEntityResponseData
{
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }

    public List<MyBoxShareStatus> SharedWithUsersStatus { get; set; }

    public MyBoxShareEntityResponseData()
    {
        SharedWithUsersStatus = new List<MyBoxShareStatus>();
        DeviceStatus = MyBoxDeviceStatus.Unknown;
        SubscriptionStatus = MyBoxSubscriptionStatus.Unknown;
    }
}

public class MyBoxShareEntityCommand : BaseSyncCommand
{

    private readonly IAuthService _authService;
    private readonly MutexService _mutexService;
    private readonly INotificationService _notificationService;
    private readonly ILogger<MyBoxShareEntityCommand> _logger;
    private readonly IMyBoxService _myBoxService;
    private readonly OceanNextDbContext _nextDbContext;
    private readonly IConfiguration _config;

    public MyBoxShareEntityCommand(ILogger<MyBoxShareEntityCommand> logger, SyncCommandHelper syncCommandHelper, IMyBoxService myBoxService, IAuthService authService, MutexService mutexService, INotificationService notificationService, OceanNextDbContext nextDbContext, IConfiguration config) : base(syncCommandHelper)
    {
        _logger = logger;
        _myBoxService = myBoxService;
        _authService = authService;
        _mutexService = mutexService;
        _notificationService = notificationService;
        _nextDbContext = nextDbContext;
        _config = config;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing MyBoxShareEntity command");

        // Check if multimble runs
        _mutexService.CreateMutex(MutexType.OceanSyncIsSyncing);

        try
        {

            // Check DataBase file exist
            var oceanNextDbPath = Path.Join(AppDataFolderHelper.GetOceanNextDbFolder(), _config.GetSection("DBNames").GetValue<string>("OceanNextDbName"));
            if (!OceanNextDb.OceanNextDbFileValid(oceanNextDbPath))
            {
                throw new FileNotFoundException("OceanNext DB file not exist");
            }

            // Check schema version
            var currentOceanSyncSchemaVersion = _config.GetValue<int>("CurrentOceanSyncVersion");
            // This takes the highest stored Version, as in the restart command. The command stops
            // if it differs from the configured CurrentOceanSyncVersion.
            var currentOceanNextSchemaVersion = await _nextDbContext.CurrentVersion.OrderBy(x => x.Version).Select(x => x.Version).LastOrDefaultAsync();
            if (currentOceanSyncSchemaVersion != currentOceanNextSchemaVersion)
            {
                throw new OceanSyncMismatchOceanNext();
            }

            // Check is Logged In, with User or with trough device settings
            if (!_authService.IsLoggedInWithOceanNextUser())
                throw new NotLoggedInToCloudWithOceanNextUserException();

            // Check valid token and Has active Mybox subscription & is device activated
            var hasMyBoxSubscription = _authService.HasActiveMyBoxSubscription();
            var deviceIsActivated = DeviceFingerprintHelper.DeviceIsActivated();

            // A missing subscription or device activation skips the cloud call entirely and
            // reports which of the two checks failed.
            if (!deviceIsActivated || !hasMyBoxSubscription)
            {
                _logger.LogInformation("No active subscription or device for {User} found", _authService.GetLocalUser().Email);
                // The raw registry values are logged to help diagnose why activation was not
                // detected.
                _logger.LogInformation($"Settings: {RegistryHelper.ReadIntFromOceanSyncRegistry("DeviceActivated")}");
                _logger.LogInformation($"FingerPrint: {RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint")}");

                var response = new MyBoxPullAllResponseData();
                // For example, an activated device without a subscription yields Activated plus
                // SubscriptionNotActive.
                response.DeviceStatus = deviceIsActivated ? MyBoxDeviceStatus.Activated : MyBoxDeviceStatus.NotActivated;
                response.SubscriptionStatus = hasMyBoxSubscription ? MyBoxSubscriptionStatus.SubscriptionActive : MyBoxSubscriptionStatus.SubscriptionNotActive;
                // The completion event is still sent on this early exit, so listeners are not left
                // waiting for a share that never ran.
                _notificationService.SendMessage(NotificationActionMessage.SendMyBoxShareCompleteEvent, new MyBoxShareCompleteEventDto { DateTime = DateTime.UtcNow });
                return JsonConvert.SerializeObject(response);
            }

            // Collect all parameters and validate

            var requestParams = JsonConvert.DeserializeObject<MyBoxShareEntityCommandDto>(CommandRequestDto);
            if (requestParams == null)
                throw new SerializationException("Command parameters is null after serialization of command ");

            // Guid.Parse throws FormatException if the stored UserId is not a GUID string.
            var localUserId = Guid.Parse(_authService.GetLocalUser().UserId);
            var localUserEmail = _authService.GetLocalUser().Email;

            var resp = await _myBoxService.ShareEntity(requestParams.Entities, localUserId, localUserEmail, CommandId.ToString());

            // Both statuses are set without re-checking, because reaching this line means both
            // checks above passed.
            resp.DeviceStatus = MyBoxDeviceStatus.Activated;
            resp.SubscriptionStatus = MyBoxSubscriptionStatus.SubscriptionActive;

            var evt = new MyBoxShareCompleteEventDto { DateTime = DateTime.UtcNow, };

            _notificationService.SendMessage(NotificationActionMessage.SendMyBoxShareCompleteEvent, evt);

            return JsonConvert.SerializeObject(resp);
        }
        finally
        {
            _mutexService.ClearMutex(MutexType.OceanSyncIsSyncing);
        }
    }
}
