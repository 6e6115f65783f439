/*
 * Builds acknowledgement records for commands. Each one is resolved from the service provider,
 * then stamped with the command id, the status as text and the current UTC time before it is
 * returned.
 */
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Enums;
using System;

namespace OceanSync.DesktopApp.Models.Factories
{
    public class OceanCommandFactory
    {
        private readonly IServiceProvider _serviceProvider;

        public OceanCommandFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public CommandAck CreateAckResponse(Guid commandId, CommandAckStatus ackStatus)
        {
            var ack = (CommandAck)_serviceProvider.GetService(typeof(CommandAck))!;
            ack.CommandId = commandId;
            // ToString stores a defined status as its enum member name rather than its number.
            ack.AckStatus = ackStatus.ToString();
            ack.DateTime = DateTime.UtcNow;
            return ack;
        }
    }
}
