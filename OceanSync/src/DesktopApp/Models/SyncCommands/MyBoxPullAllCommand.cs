/*
 * Runs a full pull of MyBox data from the cloud into the local OceanNext database while holding
 * the syncing mutex. Execute checks these in order: the database file is valid, its schema version
 * matches configuration, an OceanNext user is logged in, and the device is activated with an
 * active subscription. The first three failures throw, while the last returns a status response.
 * After a permitted pull, the data is written locally and any conflict triggers a push back. Each
 * returned result is also sent as a pull-complete notification.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.DTOs.OceanSync;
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

public class MyBoxPullAllCommand : BaseSyncCommand
{
    private readonly ILogger<MyBoxPullAllCommand> _logger;
    private readonly IMyBoxService _myBoxService;
    private readonly IAuthService _authService;
    private readonly MutexService _mutexService;
    private readonly INotificationService _notificationService;
    private readonly OceanNextDbContext _nextDbContext;
    private readonly IConfiguration _config;

    public MyBoxPullAllCommand(
        ILogger<MyBoxPullAllCommand> logger,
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
    /// Returns the serialized MyBoxPullAllResponseData. Exceptions from the checks, and from the
    /// services other than MyBoxNotAllowedException, propagate to the caller after the mutex is
    /// cleared.
    /// </summary>
    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing MyBoxPullAll command");
        // Taken before the try so the finally below clears it on every return and throw; if
        // CreateMutex itself throws, the finally is never entered.
        _mutexService.CreateMutex(MutexType.OceanSyncIsSyncing);
        try
        {
            // The path joins the app data folder with the file name configured under
            // DBNames:OceanNextDbName.
            if (!OceanNextDb.OceanNextDbFileValid(Path.Join(
                    AppDataFolderHelper.GetOceanNextDbFolder(),
                    _config.GetSection("DBNames").GetValue<string>("OceanNextDbName"))))
            {
                throw new FileNotFoundException("OceanNext DB file not exist");
            }

            // Check if we are using the right version (this was openly allowed in the 
            // previous versions. So make sure this does not happen..)
            var expectedVersion = _config.GetValue<int>("CurrentOceanSyncVersion");
            // Ordering ascending and taking the last row yields the highest recorded version. On
            // an empty table it yields the default value, which fails the comparison unless the
            // configured version is that default too.
            var currentVersion = await _nextDbContext.CurrentVersion
                .OrderBy(x => x.Version)
                .Select(x => x.Version)
                .LastOrDefaultAsync();

            if (expectedVersion != currentVersion)
            {
                throw new OceanSyncMismatchOceanNext();
            }

            // Checked before the subscription checks, so a logged-out user gets an exception
            // rather than a status response.
            if (!_authService.IsLoggedInWithOceanNextUser())
            {
                throw new NotLoggedInToCloudWithOceanNextUserException();
            }

            var hasSubscription = _authService.HasActiveMyBoxSubscription();
            var deviceActivated = DeviceFingerprintHelper.DeviceIsActivated();
            if (!deviceActivated || !hasSubscription)
            {
                // The registry values behind device activation are logged next to the user e-mail,
                // and UpdatedEntities stays unset in this response.
                _logger.LogInformation("No active subscription or device for {User} found", _authService.GetLocalUser().Email);
                _logger.LogInformation($"Settings: {RegistryHelper.ReadIntFromOceanSyncRegistry("DeviceActivated")}");
                _logger.LogInformation($"FingerPrint: {RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint")}");

                // Each status is derived on its own, e.g. an active device with no subscription
                // gives Activated with SubscriptionNotActive.
                var responseData = new MyBoxPullAllResponseData
                {
                    DeviceStatus = deviceActivated ? MyBoxDeviceStatus.Activated : MyBoxDeviceStatus.NotActivated,
                    SubscriptionStatus = hasSubscription ? MyBoxSubscriptionStatus.SubscriptionActive : MyBoxSubscriptionStatus.SubscriptionNotActive
                };
                // The event's CommandId is Guid.Empty for internal commands and this command's id
                // otherwise.
                _notificationService.SendMessage(
                    NotificationActionMessage.SendMyBoxPullCompleteEvent,
                    new MyBoxPullCompleteEventDto
                    {
                        DateTime = DateTime.UtcNow,
                        DeviceStatus = responseData.DeviceStatus,
                        SubscriptionStatus = responseData.SubscriptionStatus,
                        UpdatedEntities = [],
                        CommandId = InternalCommand ? Guid.Empty : CommandId
                    }
                );

                return JsonConvert.SerializeObject(responseData);
            }

            // ForcePullAll is read from the request JSON and passed to PullAll together with the
            // command id as a string.
            var command = JsonConvert.DeserializeObject<MyBoxPullAllCommandDto>(CommandRequestDto);
            try
            {
                // A MyBoxNotAllowedException means the pull was refused. Its statuses, not the
                // local checks, go into the response and event, and nothing is written locally.
                await _myBoxService.PullAll(command.ForcePullAll, CommandId.ToString());
            }
            catch (MyBoxNotAllowedException e)
            {
                var notAllowedResponseData = new MyBoxPullAllResponseData
                {
                    DeviceStatus = e.DeviceStatus,
                    SubscriptionStatus = e.SubscriptionStatus,
                    UpdatedEntities = []
                };

                var notAllowedEvent = new MyBoxPullCompleteEventDto
                {
                    DateTime = DateTime.UtcNow,
                    DeviceStatus = e.DeviceStatus,
                    SubscriptionStatus = e.SubscriptionStatus,
                    UpdatedEntities = [],
                    CommandId = InternalCommand ? Guid.Empty : CommandId
                };
                _notificationService.SendMessage(
                    NotificationActionMessage.SendMyBoxPullCompleteEvent,
                    notAllowedEvent
                );

                return JsonConvert.SerializeObject(notAllowedResponseData);
            }

            // Guid.Parse throws on a user id that is not a valid GUID, ending the command before
            // WriteAllToOceanNext runs.
            var localUserId = Guid.Parse(_authService.GetLocalUser().UserId);
            // The returned UpdatedEntities feed both the conflict check below and the response.
            var subscriptionDatabaseUpdatedResponse = await _myBoxService.WriteAllToOceanNext(localUserId);
            // Comparing with true treats a null response or a null list as no conflict, so no push
            // happens. A single entity with IsConflict set is enough to trigger one PushAll for
            // the local user.
            if (subscriptionDatabaseUpdatedResponse?.UpdatedEntities?.Any(x => x.IsConflict) == true)
            {
                await _myBoxService.PushAll(localUserId, CommandId.ToString());
            }

            // Both statuses are fixed because this point is reached only after the device and
            // subscription checks passed and PullAll did not refuse. A null entity list becomes
            // empty.
            var responseDataSuccess = new MyBoxPullAllResponseData
            {
                DeviceStatus = MyBoxDeviceStatus.Activated,
                SubscriptionStatus = MyBoxSubscriptionStatus.SubscriptionActive,
                UpdatedEntities = subscriptionDatabaseUpdatedResponse?.UpdatedEntities ?? []
            };
            var successEvent = new MyBoxPullCompleteEventDto
            {
                DateTime = DateTime.UtcNow,
                DeviceStatus = MyBoxDeviceStatus.Activated,
                SubscriptionStatus = MyBoxSubscriptionStatus.SubscriptionActive,
                UpdatedEntities = subscriptionDatabaseUpdatedResponse?.UpdatedEntities ?? [],
                CommandId = InternalCommand ? Guid.Empty : CommandId
            };
            _notificationService.SendMessage(
                NotificationActionMessage.SendMyBoxPullCompleteEvent,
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
