using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// The time of the last sync of one cache (messages, news, notifications, telemetry).
/// </summary>
public class CacheManifest
{
    public CommandType CommandType { get; set; }
    public DateTime LastSync { get; set; }
}
