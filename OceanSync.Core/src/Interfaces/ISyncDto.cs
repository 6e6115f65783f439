/*
 * Has the same two members as IOceanCommand but no inheritance link to it, so neither converts to
 * the other implicitly.
 */
namespace OceanSync.Core.Interfaces;
public interface ISyncDto
{
  public Guid CommandId { get; set; }
  public DateTime DateTime { get; set; }
}
