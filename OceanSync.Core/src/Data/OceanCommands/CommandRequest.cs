using OceanSync.Core.Interfaces;

namespace OceanSync.Core.Data.OceanCommands;

/// <summary>
/// A command as it is queued: Command is the CommandType name and CommandRequestData the DTO JSON.
/// </summary>
public class CommandRequest : IOceanCommand
{
    public Guid CommandId { get; set; }
    public DateTime DateTime { get; set; }
    public string CommandRequestData { get; set; }
    public string Command { get; set; }
    public string UserID { get; set; }
}
