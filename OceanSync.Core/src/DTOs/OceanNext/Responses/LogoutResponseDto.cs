/*
 * Logout reply naming the id of the user who was logged out.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class LogoutResponseDto : BaseCommandResponseDto
{
    public Guid UserId { get; set; }
}
