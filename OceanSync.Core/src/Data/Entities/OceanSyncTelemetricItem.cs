namespace OceanSync.Core.Data.Entities;

/// <summary>
/// An exception of this program, kept as JSON until it is logged.
/// </summary>
public class OceanSyncTelemetricItem
{
    public int Id { get; set; }
    public string ExceptionJson { get; set; }
}
