using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// One telemetry value from the companion program, kept until it is uploaded.
/// </summary>
public class TelemetricData
{
    public int Id { get; set; }
    public DateTime CreatedAt { get; set; }
    public Guid UserId { get; set; }
    public string Category { get; set; }
    public string SubCategory { get; set; }
    public string Key { get; set; }
    public string Value { get; set; }
    public DataType ValueDataType { get; set; }
}
