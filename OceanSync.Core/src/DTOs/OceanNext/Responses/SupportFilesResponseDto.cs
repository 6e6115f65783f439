/*
 * Reply to a support file upload, giving the stored file's integer id.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class SupportFilesResponseDto : BaseCommandResponseDto
{
    public int SupportFileId { get; set; }
}
