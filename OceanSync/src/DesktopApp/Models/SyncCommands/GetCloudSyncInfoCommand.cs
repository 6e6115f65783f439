/*
 * Returns the times of the last cloud connection and the last authenticated cloud connection. Both
 * are read as strings from the registry and parsed with DateTime.Parse under the current culture,
 * so a value that cannot be parsed makes the command throw.
 */
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.DesktopApp.Helper;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetCloudSyncInfoCommand : BaseSyncCommand
{
    public GetCloudSyncInfoCommand(SyncCommandHelper syncCommandHelper) : base(syncCommandHelper)
    {
    }

    public override async Task<string> Execute()
    {
        return JsonConvert.SerializeObject(new GetCloudSyncInfoResponse
        {
            LastCloudConnection = DateTime.Parse(
                RegistryHelper.ReadStringFromOceanSyncRegistry("LastCloudConnection")),
            LastAuthCloudConnection =
                DateTime.Parse(RegistryHelper.ReadStringFromOceanSyncRegistry("LastAuthCloudConnection"))
        });
    }
}
