/*
 * Signals a finished database update and carries only the inherited timestamp.
 */
namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxDatabaseUpdateCompleteEventDto: BaseCommandEventDto
{
}
