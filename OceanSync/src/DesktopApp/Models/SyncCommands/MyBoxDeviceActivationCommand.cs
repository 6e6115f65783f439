/*
 * Sends a device activation request carrying the requested Activated flag, fingerprint and user id
 * to the MyBox service, and records the outcome locally. Execute requires an OceanNext login and a
 * request with non-empty FingerPrint and UserId. When that fingerprint differs from the one read
 * from the registry, it first clears every SyncManifest row in the queue database. After the
 * service answers, it stores the request fingerprint and whether the returned status is Activated
 * through DeviceFingerprintHelper, then copies the service response field by field into
 * MyBoxDeviceActivationResponseData and returns it as JSON.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using System;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class MyBoxDeviceActivationCommand : BaseSyncCommand
    {
        private readonly IAuthService _authService;
        private readonly OceanNextQueueDbContext _queueDbContext;
        private readonly ILogger<MyBoxDeviceActivationCommand> _logger;
        private readonly IMyBoxService _myBoxService;
        public MyBoxDeviceActivationCommand(
            ILogger<MyBoxDeviceActivationCommand> logger,
            SyncCommandHelper syncCommandHelper,
            IMyBoxService myBoxService,
            IAuthService authService,
            OceanNextQueueDbContext queueDbContext) : base(syncCommandHelper)
        {
            _logger = logger;
            _myBoxService = myBoxService;
            _authService = authService;
            _queueDbContext = queueDbContext;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing MyBoxDeviceActivationCommand command");

            if (!_authService.IsLoggedInWithOceanNextUser())
            {
                throw new NotLoggedInToCloudWithOceanNextUserException();
            }

            var commandRequest = JsonConvert
                .DeserializeObject<MyBoxDeviceActivationCommandDto>(CommandRequestDto);

            // Rejects a missing request, and a FingerPrint or UserId left out of it (an empty Guid).
            if (commandRequest == null || commandRequest.FingerPrint == Guid.Empty || commandRequest.UserId == Guid.Empty)
            {
                throw new ArgumentException("Missing required parameter");
            }

            // A fingerprint change discards the previous sync manifest. Example: registry holds
            // fingerprint A and the request brings B, so all manifest rows are removed; a request
            // with A leaves them untouched.
            if (RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint") != commandRequest.FingerPrint)
            {
                try
                {
                    // RemoveRange over the whole DbSet marks every row for deletion; nothing is
                    // deleted until SaveChangesAsync runs.
                    _queueDbContext.SyncManifest.RemoveRange(_queueDbContext.SyncManifest);
                    await _queueDbContext.SaveChangesAsync();
                }
                catch { } // continue even if clearing the sync manifest fails
            }
            var request = new MyBoxDeviceActivationRequest()
            {
                Activated = commandRequest.Activated,
                FingerPrint = commandRequest.FingerPrint,
                UserId = commandRequest.UserId,
            };

            // Runs after any manifest clearing; if this call throws, the manifest stays cleared
            // and no fingerprint or activation state is written.
            var response = await _myBoxService.ActivationDevice(request, CommandId.ToString());

            // Local state is written only after the service call returns. The request fingerprint
            // is recorded whatever status comes back, while the activation flag is true only for
            // MyBoxDeviceStatus.Activated, so any other status records false.
            DeviceFingerprintHelper.SetDeviceFingerprint(commandRequest.FingerPrint);
            DeviceFingerprintHelper.SetDeviceActivation(response.DeviceStatus == MyBoxDeviceStatus.Activated);

            var result = new MyBoxDeviceActivationResponseData()
            {
                DeviceStatus = response.DeviceStatus,
                SubscriptionStatus = response.SubscriptionStatus,
                NumberOfActivatedDevices = response.NumberOfActivatedDevices,
                FirstSync = response.FirstSync,
                LastSync = response.LastSync,
                FirstPush = response.FirstPush,
                LastPush = response.LastPush,
                IsEmpty = response.IsEmpty,
                CreatedDate = response.CreatedDate,
                FirstDeviceFingerprint = response.FirstDeviceFingerprint,
                SubscriptionTenureType = response.SubscriptionTenureType,

            };

            return JsonConvert.SerializeObject(result);
        }
    }

    /// <summary>
    /// Defaults to NotActivated and SubscriptionNotActive, but Execute overwrites all eleven
    /// properties from the service response, so in that path the defaults never show through.
    /// </summary>
    public class MyBoxDeviceActivationResponseData
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; } = MyBoxDeviceStatus.NotActivated;
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; } = MyBoxSubscriptionStatus.SubscriptionNotActive;
        public DateTime FirstSync { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime FirstPush { get; set; }
        public DateTime LastPush { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsEmpty { get; set; }
        public Guid FirstDeviceFingerprint { get; set; }
        public int NumberOfActivatedDevices { get; set; }
        public SubscriptionTenureType SubscriptionTenureType { get; set; }
    }
}
