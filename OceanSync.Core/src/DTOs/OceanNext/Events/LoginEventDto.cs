/*
 * Login event carrying the id of the user who logged in.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Events;

public class LoginEventDto : BaseCommandEventDto
{
    public Guid UserId { get; set; }
}
