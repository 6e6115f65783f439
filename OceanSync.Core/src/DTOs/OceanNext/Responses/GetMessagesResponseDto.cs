/*
 * Command reply returning cloud messages as CloudMessage entities, alongside the common response
 * fields.
 */
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class GetMessagesResponseDto : BaseCommandResponseDto
{
    public List<CloudMessage> CloudMessages { get; set; }
}
