/*
 * Command reply returning stored OceanNext settings as key/value pairs.
 */
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Interfaces;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class GetSettingsResponseDto : BaseCommandResponseDto
{
    public List<OceanNextSetting> OceanNextSettings { get; set; }
}
