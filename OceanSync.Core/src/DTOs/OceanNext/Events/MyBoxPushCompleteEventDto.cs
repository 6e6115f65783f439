/*
 * Signals a finished push and names the command that started it.
 */
using System;

namespace OceanSync.Core.DTOs.OceanNext.Events;

public class MyBoxPushCompleteEventDto : BaseCommandEventDto
{
    public Guid CommandId { get; set; }
}
