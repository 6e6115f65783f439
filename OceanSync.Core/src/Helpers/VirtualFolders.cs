namespace OceanSync.Core.Helpers;

/// <summary>
/// Ids of the companion program's virtual folders (its VirtualFolder rows).
/// </summary>
public static class VirtualFolders
{
    /// <summary>
    /// The "shared with me" folder, which holds records that other users share.
    /// </summary>
    public static readonly Guid SharedWithMeFolder = new("1A0FAD55-2C75-426D-BD7A-88415E3BBD04");
}
