namespace OceanSync.Core.Data.Entities;

/// <summary>
/// A queued command; Command holds the CommandType name and Data the request JSON.
/// </summary>
public class OceanQueueItem
{
    public int Id { get; set; }
    public DateTime DateTime { get; set; }
    public string Data { get; set; }
    public string Command { get; set; }
    public Guid CommandId { get; set; }
    public int QueuePriority { get; set; }
    public bool InternalCommand { get; set; }
    public int FailedCounter { get; set; }
    public DateTime? FirstFailed { get; set; }
}
