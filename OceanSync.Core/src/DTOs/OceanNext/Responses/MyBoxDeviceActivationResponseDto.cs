/*
 * Result of activating a device: device and subscription status, the number of activated devices,
 * first and last sync and push times, an IsEmpty flag, creation date, the first device's
 * fingerprint and the subscription tenure. Its fields match MyBoxDeviceActivationStatusResponseDto
 * one for one.
 */
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using System;


namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class MyBoxDeviceActivationResponseDto : BaseCommandResponseDto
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
