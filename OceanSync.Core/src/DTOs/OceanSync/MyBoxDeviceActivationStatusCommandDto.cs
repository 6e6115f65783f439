/*
 * Activation status query identifying a device only by its fingerprint Guid.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxDeviceActivationStatusCommandDto : BaseSyncDataTransferObject
    {
        public Guid FingerPrint { get; set; }

        public MyBoxDeviceActivationStatusCommandDto() : base()
        {
        }
    }
}
