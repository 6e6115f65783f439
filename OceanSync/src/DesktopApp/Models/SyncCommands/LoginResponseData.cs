/*
 * Signed-in user's id, returned by the login command.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class LoginResponseData
{
    public Guid UserId { get; set; }
}
