/*
 * Signals that a push stopped, with no data beyond the timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxPushStoppedEventDto : BaseCommandEventDto
{
}
