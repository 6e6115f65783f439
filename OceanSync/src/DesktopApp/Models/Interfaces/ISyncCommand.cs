/*
 * Contract for a queued sync command: id, type, timestamp, request and response payloads, required
 * capabilities, queue priority and settable failure counters. AddData takes an OceanQueueItem;
 * Execute returns an optional string.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface ISyncCommand
    {
        CommandType Command { get; }
        Guid CommandId { get; }
        DateTime DateTime { get; }
        string CommandRequestDto { get; }
        string CommandResponseData { get; }
        List<Capability> RequiredCapabilities { get; }
        int QueuePriority { get; }
        int FailedCounter { get; set; }
        DateTime? FirstFailed { get; set; }
        bool InternalCommand { get; set; }

        void AddData(OceanQueueItem item);
        Task<string?> Execute();
    }
}
