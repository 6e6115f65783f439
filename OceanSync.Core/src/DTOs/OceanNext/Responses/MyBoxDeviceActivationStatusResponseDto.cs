/*
 * Activation status of a device, with the same fields as the activation reply: statuses, activated
 * device count, sync and push times, IsEmpty, creation date, first fingerprint and tenure. The
 * DateTime fields are not nullable, so an unset time reads as DateTime.MinValue.
 */
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class MyBoxDeviceActivationStatusResponseDto : BaseCommandResponseDto
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public int NumberOfActivatedDevices { get; set; }
        public DateTime FirstSync { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime FirstPush { get; set; }
        public DateTime LastPush { get; set; }
        public bool IsEmpty { get; set; }
        public DateTime CreatedDate { get; set; }        
        public Guid FirstDeviceFingerprint { get; set; }
        public SubscriptionTenureType SubscriptionTenureType { get; set; }
    }
}
