/*
 * Command reply carrying a single user id as a Guid.
 */
using System;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GetUserIdResponseDto : BaseCommandResponseDto
    {
        public Guid UserId { get; set; }
    }
}
