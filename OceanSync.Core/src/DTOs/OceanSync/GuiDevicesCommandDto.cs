/*
 * Command payload wrapping one GuiDeviceRequest from the cloud DTOs, null until assigned.
 */
using OceanSync.Core.DTOs.Cloud;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class GuiDevicesCommandDto : BaseSyncDataTransferObject
    {
        public GuiDeviceRequest GuiDevice { get; set; } = null!;

        public GuiDevicesCommandDto() : base()
        {
        }
    }
}
