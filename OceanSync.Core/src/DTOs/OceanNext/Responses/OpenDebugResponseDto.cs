/*
 * Reply to opening debug, with only the common response fields.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class OpenDebugResponseDto : BaseCommandResponseDto
{
}
