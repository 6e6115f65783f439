/*
 * Status reply fields: status, response text and requested command id.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetCommandStatusResponseData
{
    public string Response { get; set; }
    public Guid RequestedCommandId { get; set; }
    public string Status { get; set; }
}
