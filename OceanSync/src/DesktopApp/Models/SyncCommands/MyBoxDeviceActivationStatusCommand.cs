/*
 * Asks the MyBox service for the activation and subscription status of a device fingerprint
 * without changing local state. Execute requires an OceanNext login, deserializes the request,
 * rejects an empty FingerPrint, sends the fingerprint tagged with the command id, and copies the
 * service response field by field into MyBoxDeviceActivationStatusResponseData, which it returns
 * as JSON. Unlike the activation command, it touches neither the sync manifest nor stored
 * fingerprint or activation data, so it can be called repeatedly with the same result for the same
 * service state.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using System;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class MyBoxDeviceActivationStatusCommand : BaseSyncCommand
    {
        private readonly IAuthService _authService;
        private readonly ILogger<MyBoxDeviceActivationStatusCommand> _logger;
        private readonly IMyBoxService _myBoxService;
        public MyBoxDeviceActivationStatusCommand(
            ILogger<MyBoxDeviceActivationStatusCommand> logger,
            SyncCommandHelper syncCommandHelper,
            IMyBoxService myBoxService,
            IAuthService authService) : base(syncCommandHelper)
        {
            _logger = logger;
            _myBoxService = myBoxService;
            _authService = authService;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing MyBoxDeviceActivationStatusCommand command");

            // The login check comes before parsing, so an unauthenticated call fails with
            // NotLoggedInToCloudWithOceanNextUserException whatever the request contains.
            if (!_authService.IsLoggedInWithOceanNextUser())
            {
                throw new NotLoggedInToCloudWithOceanNextUserException();
            }

            var commandRequest = JsonConvert
                .DeserializeObject<MyBoxDeviceActivationStatusCommandDto>(CommandRequestDto);

            // A request that omits FingerPrint deserializes to Guid.Empty and is rejected here
            // with ArgumentException before any service call.
            if (commandRequest.FingerPrint == Guid.Empty)
            {
                throw new ArgumentException("Missing required parameter: FingerPrint");
            }

            var request = new MyBoxDeviceActivationStatusRequest()
            {
                FingerPrint = commandRequest.FingerPrint,
            };

            // Only the fingerprint is sent; the command id string travels alongside it.
            var response = await _myBoxService.ActivationDeviceStatus(request, CommandId.ToString());

            var result = new MyBoxDeviceActivationStatusResponseData()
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
    /// Execute fills all eleven properties from the response, so the NotActivated default on
    /// DeviceStatus only matters for instances built another way. SubscriptionStatus has no
    /// initializer, so it starts at the enum's zero value.
    /// </summary>
    public class MyBoxDeviceActivationStatusResponseData
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; } = MyBoxDeviceStatus.NotActivated;
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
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
