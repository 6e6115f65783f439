/*
 * Pushes all local MyBox data for the logged-in user to the cloud while holding the syncing mutex.
 * Execute runs the same ordered checks as the pull command. An invalid database file, a schema
 * version mismatch or a missing OceanNext login throw, while a missing device activation or
 * subscription returns a status response. Each returned result also sends a push-complete
 * notification carrying only a timestamp and the command id.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.Core.Helper;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.Models.Helpers;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class MyBoxPushAllCommand : BaseSyncCommand
{
    private readonly ILogger<MyBoxPushAllCommand> _logger;
    private readonly IMyBoxService _myBoxService;
    private readonly IAuthService _authService;
    private readonly MutexService _mutexService;
    private readonly INotificationService _notificationService;
    private readonly OceanNextDbContext _nextDbContext;
    private readonly IConfiguration _config;

    public MyBoxPushAllCommand(
        ILogger<MyBoxPushAllCommand> logger,
        SyncCommandHelper syncCommandHelper,
        IMyBoxService myBoxService,
        IAuthService authService,
        MutexService mutexService,
        INotificationService notificationService,
        OceanNextDbContext nextDbContext,
        IConfiguration config
    ) : base(syncCommandHelper)
    {
        _logger = logger;
        _myBoxService = myBoxService;
        _authService = authService;
        _mutexService = mutexService;
        _notificationService = notificationService;
        _nextDbContext = nextDbContext;
        _config = config;
    }

    /// <summary>
    /// Returns serialized JSON; exceptions from the checks or from PushAll propagate after the
    /// mutex is cleared.
    /// </summary>
    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing MyBoxPushAll command");
        // Created before the try so the finally clears it on every return or throw from the body.
        _mutexService.CreateMutex(MutexType.OceanSyncIsSyncing);
        try
        {
            if (!OceanNextDb.OceanNextDbFileValid(Path.Join(
                    AppDataFolderHelper.GetOceanNextDbFolder(),
                    _config.GetSection("DBNames").GetValue<string>("OceanNextDbName"))))
            {
                throw new FileNotFoundException("OceanNext DB file not exist");
            }

            // Check if we are using the right version (this was openly allowed in the 
            // previous versions. So make sue this does not happen..)
            var expectedVersion = _config.GetValue<int>("CurrentOceanSyncVersion");
            // Highest recorded version, or the default on an empty table; a mismatch with
            // CurrentOceanSyncVersion throws before PushAll is called.
            var currentVersion = await _nextDbContext.CurrentVersion
                .OrderBy(x => x.Version)
                .Select(x => x.Version)
                .LastOrDefaultAsync();

            if (expectedVersion != currentVersion)
            {
                throw new OceanSyncMismatchOceanNext();
            }

            if (!_authService.IsLoggedInWithOceanNextUser())
            {
                throw new NotLoggedInToCloudWithOceanNextUserException();
            }

            var hasSubscription = _authService.HasActiveMyBoxSubscription();
            var deviceActivated = DeviceFingerprintHelper.DeviceIsActivated();
            // Either check failing returns without pushing, and each status in the response is
            // derived on its own.
            if (!deviceActivated || !hasSubscription)
            {
                _logger.LogInformation("No active subscription or device for {User} found", _authService.GetLocalUser().Email);
                _logger.LogInformation($"Settings: {RegistryHelper.ReadIntFromOceanSyncRegistry("DeviceActivated")}");
                _logger.LogInformation($"FingerPrint: {RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint")}");

                // The refusal reuses the pull response type, whose UpdatedEntities stays null
                // here.
                var responseData = new MyBoxPullAllResponseData
                {
                    DeviceStatus = deviceActivated ? MyBoxDeviceStatus.Activated : MyBoxDeviceStatus.NotActivated,
                    SubscriptionStatus = hasSubscription ? MyBoxSubscriptionStatus.SubscriptionActive : MyBoxSubscriptionStatus.SubscriptionNotActive
                };
                _notificationService.SendMessage(
                    NotificationActionMessage.SendMyBoxPushCompleteEvent,
                    new MyBoxPushCompleteEventDto
                    {
                        DateTime = DateTime.UtcNow,
                        CommandId = InternalCommand ? Guid.Empty : CommandId
                    }
                );

                return JsonConvert.SerializeObject(responseData);
            }

            // Guid.Parse throws on a user id that is not a valid GUID, so PushAll is not reached.
            var localUserId = Guid.Parse(_authService.GetLocalUser().UserId);
            // The command id is passed as a string, and the returned result supplies the
            // subscription status.
            var result = await _myBoxService.PushAll(localUserId, CommandId.ToString());

            // Device status is fixed as activated since the check above passed. The subscription
            // status comes from PushAll's result rather than the earlier local check.
            var responseDataSuccess = new MyBoxPushAllResponseData
            {
                DeviceStatus = MyBoxDeviceStatus.Activated,
                SubscriptionStatus = result.SubscriptionStatus,
            };
            // Unlike the pull event, this carries no statuses or entities, and internal commands
            // send Guid.Empty as the id.
            var successEvent = new MyBoxPushCompleteEventDto
            {
                DateTime = DateTime.UtcNow,
                CommandId = InternalCommand ? Guid.Empty : CommandId
            };
            _notificationService.SendMessage(
                NotificationActionMessage.SendMyBoxPushCompleteEvent,
                successEvent
            );

            return JsonConvert.SerializeObject(responseDataSuccess);
        }
        finally
        {
            _mutexService.ClearMutex(MutexType.OceanSyncIsSyncing);
        }
    }
}
