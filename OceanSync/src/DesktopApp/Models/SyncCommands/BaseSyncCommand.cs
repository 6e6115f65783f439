/*
 * Base class for queued sync commands. It holds the metadata shared by every concrete command and
 * fills it from a stored queue item, leaving only Execute to each subclass. Subclasses such as
 * DeleteMessageCommand read CommandRequestDto and CommandId, which only AddData sets here, so
 * AddData has to run before Execute.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public abstract class BaseSyncCommand : ISyncCommand
    {
        private readonly SyncCommandHelper _syncCommandHelper;
        public CommandType Command { get; set; }
        public Guid CommandId { get; set; }
        public DateTime DateTime { get; set; }
        public string CommandRequestDto { get; set; }
        public string CommandResponseData { get; set; }
        public List<Capability> RequiredCapabilities { get; set; }
        public int QueuePriority { get; set; }
        /// <summary>
        /// AddData does not set FailedCounter, FirstFailed or CommandResponseData.
        /// </summary>
        public int FailedCounter { get; set; }
        public DateTime? FirstFailed { get; set; }
        public bool InternalCommand { get; set; }

        public abstract Task<string> Execute();

        public BaseSyncCommand(SyncCommandHelper syncCommandHelper)
        {
            this._syncCommandHelper = syncCommandHelper;
        }

        public void AddData(OceanQueueItem item)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException when item.Command
            // names no CommandType member. An unknown command string therefore aborts AddData
            // before any property is assigned.
            var command = (CommandType)Enum.Parse(typeof(CommandType), item.Command);
            Command = command;
            CommandId = item.CommandId;
            DateTime = item.DateTime;
            CommandRequestDto = item.Data;
            InternalCommand = item.InternalCommand;
            QueuePriority = item.QueuePriority;
            // Required capabilities are looked up by command type through the helper, not read
            // from the queue item.
            RequiredCapabilities = _syncCommandHelper.GetRequiredCapabilities(command);
        }
    }
}
