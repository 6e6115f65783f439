/*
 * One method maps a path string to another path string; each implementation decides the mapping.
 */
namespace OceanSync.Core.Helper;

public interface IAppDataFolderHelper
{
  public string GetAppDataFolderPath(string path);
}
