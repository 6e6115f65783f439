/*
 * Asks the cloud for the activation status of one device fingerprint.
 */
using System;

namespace OceanSync.Core.DTOs.Cloud
{
    public class MyBoxDeviceActivationStatusRequest
    {
        public Guid FingerPrint { get; set; }
    }
}
