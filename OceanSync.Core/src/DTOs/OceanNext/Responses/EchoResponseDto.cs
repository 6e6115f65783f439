/*
 * Echo reply with only the common command response fields.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class EchoResponseDto : BaseCommandResponseDto
{
}
