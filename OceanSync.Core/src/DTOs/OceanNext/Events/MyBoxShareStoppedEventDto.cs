/*
 * Signals that a share stopped, with no data beyond the timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxShareStoppedEventDto: BaseCommandEventDto
{
}
