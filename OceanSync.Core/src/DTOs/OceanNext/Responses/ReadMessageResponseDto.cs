/*
 * Command reply listing the read outcome of each requested message.
 */
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class ReadMessageResponseDto : BaseCommandResponseDto
{
    public List<MessageRead> MessagesRead { get; set; }
}
