/*
 * Resolves fixed folders under the local application data folder, creating them if absent, by
 * passing each relative path to a replaceable folder helper.
 */
namespace OceanSync.Core.Helper;

public static class AppDataFolderHelper
{
    public static string GetOceanSyncFolder()
    {
        return FolderHelper.GetAppDataFolderPath($"RTI Group\\Ocean Sync\\");
    }

    public static string GetOceanNextDbFolder()
    {
        return FolderHelper.GetAppDataFolderPath($"RTI Group\\Ocean Next\\ProgramData\\");
    }

    public static string GetOceanSharedFolder()
    {
        return FolderHelper.GetAppDataFolderPath($"RTI Group\\Shared\\");
    }

    public static string GetSyncErrorFolder()
    {
        return FolderHelper.GetAppDataFolderPath($"RTI Group\\Shared\\SyncError\\");
    }

    /// <summary>
    /// Public and assignable, so replacing this helper changes where all four methods resolve their
    /// folders.
    /// </summary>
    public static IAppDataFolderHelper FolderHelper = new FolderHelper();
}
