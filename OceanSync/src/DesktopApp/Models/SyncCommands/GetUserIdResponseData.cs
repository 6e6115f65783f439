/*
 * User id Guid for a reply payload.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetUserIdResponseData
{
    public Guid UserId { get; set; }
}
