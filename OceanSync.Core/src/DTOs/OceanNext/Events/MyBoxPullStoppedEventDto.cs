/*
 * Signals that a pull stopped, with no data beyond the timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxPullStoppedEventDto : BaseCommandEventDto
{
}
