/*
 * Pairs a command's Guid with a return code, a return text and a timestamp, all settable.
 */
namespace OceanSync.Core.Interfaces;

public interface ICommandResponse
{
  public Guid CommandId { get; set; }
  public string ReturnCode { get; set; }
  public string ReturnText { get; set; }
  public DateTime DateTime { get; set; }
}
