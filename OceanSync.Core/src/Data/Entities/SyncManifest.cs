using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// Last synced and shared index per entity type of the queue database.
/// </summary>
public class SyncManifest
{
    public EntityType EntityType { get; set; }
    public int SyncedIndex { get; set; }
    public int SharedIndex { get; set; }
    public int SyncedIndexV2 { get; set; }
    public int SharedIndexV2 { get; set; }
}
