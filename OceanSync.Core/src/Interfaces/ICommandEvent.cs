/*
 * Requires implementers to provide a single settable DateTime property and nothing else.
 */
namespace OceanSync.Core.Interfaces;

public interface ICommandEvent
{
  public DateTime DateTime { get; set; }
}
