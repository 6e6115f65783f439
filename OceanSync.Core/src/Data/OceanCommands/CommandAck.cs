namespace OceanSync.Core.Data.OceanCommands;

/// <summary>
/// The signed answer to a received command; AckStatus is the CommandAckStatus name.
/// </summary>
public class CommandAck
{
    public Guid CommandId { get; set; }
    public string AckStatus { get; set; }
    public DateTime DateTime { get; set; }
}
