/*
 * Requires a settable Guid command id and a timestamp; ISyncDto declares the same two members.
 */
namespace OceanSync.Core.Interfaces;

public interface IOceanCommand
{
  public Guid CommandId { get; set; }
  public DateTime DateTime { get; set; }
}
