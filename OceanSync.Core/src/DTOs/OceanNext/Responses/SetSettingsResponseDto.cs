using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Interfaces;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

/// <summary>
/// Only the failed items are listed. An empty list means every setting was saved.
/// </summary>
public class SetSettingsResponseDto : BaseCommandResponseDto
{
    //Any items that failed to save to the database
    public List<OceanNextSetting> FailedItems { get; set; }
}
