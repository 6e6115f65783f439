/*
 * Payload carrying one MeterModel from the cloud DTOs, null until assigned.
 */
using OceanSync.Core.DTOs.Cloud;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class MeterInfoDto : BaseSyncDataTransferObject
    {
        public MeterModel Meter { get; set; } = null!;

        public MeterInfoDto() : base()
        {
        }
    }
}
