/*
 * Reply to enabling debug, with only the common response fields.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class EnableDebugResponseDto : BaseCommandResponseDto
{
}
