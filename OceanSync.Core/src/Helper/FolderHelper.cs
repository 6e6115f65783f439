/*
 * Joins a relative path onto the user's local application data folder and makes sure that
 * directory exists before returning it.
 */
namespace OceanSync.Core.Helper;

internal class FolderHelper : IAppDataFolderHelper
{
    public string GetAppDataFolderPath(string path)
    {
        string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        string folder = Path.Join(appDataFolder,path);
        // An existing folder is left as it is, so repeated calls just return the path.
        Directory.CreateDirectory(folder);

        return folder;
    }
}
