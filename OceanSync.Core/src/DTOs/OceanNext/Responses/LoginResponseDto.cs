/*
 * Login command reply carrying the user id as a Guid.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class LoginResponseDto : BaseCommandResponseDto
{
    public Guid UserId { get; set; }
}
