/*
 * Cloud reply to a restart, reporting whether all entities were shredded.
 */
namespace OceanSync.Core.DTOs.Cloud;

public class MyBoxRestartResponse
{
    public bool AllEntitiesShredded { get; set; }
}
