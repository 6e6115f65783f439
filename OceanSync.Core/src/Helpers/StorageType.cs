namespace OceanSync.Core.Helpers;

/// <summary>
/// Table codes of shared rows; they equal the EntityType values of the shared records.
/// </summary>
public enum StorageType
{
    MeasComposite = 12,
    Template = 34,
}
