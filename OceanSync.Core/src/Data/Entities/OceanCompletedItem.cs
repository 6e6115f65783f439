using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// A command whose response has been sent; CommandResponseDto is the JSON that was sent.
/// </summary>
public class OceanCompletedItem
{
    public int Id { get; set; }
    public CommandType Command { get; set; }
    public Guid CommandId { get; set; }
    public DateTime Completed { get; set; }
    public DateTime QueueDateTime { get; set; }
    public string CommandResponseDto { get; set; }
}
