/*
 * Turns a command request and its content text into a queue item. A new item is resolved from the
 * service provider and copies the request's command, timestamp and id. Its queue priority comes
 * from the helper, based on the command.
 */
using System;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.Factories
{
    public class OceanQueueItemFactory
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly SyncCommandHelper _syncCommandHelper;

        public OceanQueueItemFactory(IServiceProvider serviceProvider, SyncCommandHelper syncCommandHelper)
        {
            _serviceProvider = serviceProvider;
            _syncCommandHelper = syncCommandHelper;
        }
        public OceanQueueItem CreateOceanQueueItem(CommandRequest cr, string content)
        {
            var queueItem = (OceanQueueItem)_serviceProvider.GetService(typeof(OceanQueueItem));
            queueItem.Command = cr.Command;
            queueItem.Data = content;
            // The request's own timestamp is kept here, not the time of queueing, unlike
            // acknowledgements, which are stamped with UtcNow.
            queueItem.DateTime = cr.DateTime;
            queueItem.CommandId = cr.CommandId;
            queueItem.QueuePriority = _syncCommandHelper.GetQueuePriority(cr.Command);

            return queueItem;
        }
    }
}
