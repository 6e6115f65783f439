/*
 * Command reply listing the delete outcome of each message.
 */
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class DeleteMessageResponseDto : BaseCommandResponseDto
{
    public List<MessageDeleted> MessagesDeleted { get; set; }
}
