/*
 * Password login reply carrying the logged-in user's id.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class LoginPasswordResponse: BaseCommandResponseDto
    {
        public Guid UserId { get; set; }
    }
}
