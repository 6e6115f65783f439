/*
 * Version string for a sync info reply.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetOceanSyncInfoResponseData
{
    public string OceanSyncVersion { get; set; }
}
