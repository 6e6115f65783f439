/*
 * Telemetry command payload: category, subcategory, user and creation time plus key/value entries,
 * each storing its value as a nullable string with a DataType tag for reading it.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class TelemetricsCommandDto : BaseSyncDataTransferObject
    {
        public string Category { get; set; } = null!;
        public string SubCategory { get; set; } = null!;
        public Guid UserId {  get; set; }
        public DateTime CreatedAt { get; set; }
        public List<TelemetricDataEntry> Entries { get; set; } = null!;

        public TelemetricsCommandDto() : base()
        {
        }
    }

    public class TelemetricDataEntry
    {
        public string Key { get; set; } = null!;
        public string? Value { get; set; } = null!;
        public DataType ValueDataType { get; set; }
    }
}
