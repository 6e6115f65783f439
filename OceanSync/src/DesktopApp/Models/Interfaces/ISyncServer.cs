/*
 * Contract for the sync server: cancellable connection setup and listening, plus a QueueItemAdded
 * event whose handler type is nested in SyncHttpServer.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface ISyncServer
    {
        event SyncHttpServer.QueueItemEventHandler QueueItemAdded;
        void InitConnection(CancellationToken cancellationToken);
        void StartListener(CancellationToken cancellationToken);
        void OnQueueItemAdded(OceanQueueItem oceanQueueItem);
    }
}
