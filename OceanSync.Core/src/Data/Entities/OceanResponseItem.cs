using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// The result of a command, kept until it has been sent to the companion program.
/// </summary>
public class OceanResponseItem
{
    public int Id { get; set; }
    public CommandType Command { get; set; }
    public Guid CommandId { get; set; }
    public DateTime SyncedAt { get; set; }
    public DateTime QueueDateTime { get; set; }
    public string CommandResponseData { get; set; }
    public string CommandRequestDto { get; set; }
    public string ReturnCode { get; set; }
    public string ReturnText { get; set; }
    public bool InternalCommand { get; set; }
}
