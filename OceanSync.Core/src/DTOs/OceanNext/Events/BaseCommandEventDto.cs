/*
 * Base for command events: every event carries a timestamp and implements ICommandEvent.
 */
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Interfaces;
using System;

namespace OceanSync.Core.DTOs.OceanNext.Events
{
    public class BaseCommandEventDto : ICommandEvent
    {        
        public DateTime DateTime { get; set; }
    }
}
