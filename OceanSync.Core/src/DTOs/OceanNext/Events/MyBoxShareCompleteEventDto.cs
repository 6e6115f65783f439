/*
 * Signals a finished share, with no data beyond the timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxShareCompleteEventDto : BaseCommandEventDto
{
}
