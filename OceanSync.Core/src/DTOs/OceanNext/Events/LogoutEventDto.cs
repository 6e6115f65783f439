/*
 * Logout event with no data beyond the inherited timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class LogoutEventDto : BaseCommandEventDto
{
}
