/*
 * Asks the cloud to set one device's activation flag for a user.
 */
using System;

namespace OceanSync.Core.DTOs.Cloud
{
    public class MyBoxDeviceActivationRequest
    {
        public Guid FingerPrint { get; set; }
        public Guid UserId { get; set; }
        public bool Activated { get; set; }
    }
}
