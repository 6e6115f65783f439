/*
 * Command reply wrapping the meter record as the cloud returns it.
 */
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class MeterInfoResponseDto : BaseCommandResponseDto
    {
        public MeterModelResponseDTO MeterModel { get; set; }
    }
}
