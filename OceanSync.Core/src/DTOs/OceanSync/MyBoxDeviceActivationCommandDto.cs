/*
 * Activation command payload linking a device fingerprint Guid to a user and an Activated flag.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxDeviceActivationCommandDto : BaseSyncDataTransferObject
    {
        public Guid FingerPrint { get; set; }
        public Guid UserId { get; set; }
        public bool Activated { get; set; }

        public MyBoxDeviceActivationCommandDto() : base()
        {
        }
    }
}
