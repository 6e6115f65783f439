/*
 * Exposure-logs command payload carrying one file path, null until assigned.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class ExposureLogsCommandDto : BaseSyncDataTransferObject
    {
        public string Filepath { get; set; } = null!;

        public ExposureLogsCommandDto() : base()
        {
        }
    }
}
