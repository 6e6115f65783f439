/*
 * Reports on another command, named by RequestedCommandId, with its status and response text.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class GetCommandStatusResponseDto : BaseCommandResponseDto
{
    public string Response { get; set; }
    public Guid RequestedCommandId { get; set; }
    public string Status { get; set; }
}
