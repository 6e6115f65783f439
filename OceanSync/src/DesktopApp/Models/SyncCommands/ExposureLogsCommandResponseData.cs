/*
 * Accepted and rejected section id strings from one exposure upload.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class ExposureLogsCommandResponseData
{
    public List<string> Success { get; set; }
    public List<string> Failed { get; set; }
}
