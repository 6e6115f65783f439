/*
 * Restart command reply reporting whether all entities were shredded.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class MyBoxRestartResponseDto : BaseCommandResponseDto
{
    public bool AllEntitiesShredded { get; set; }
}
