/*
 * Contract for a sync engine that works through queued items and reports via events: started,
 * completed, failed, alerts and not-logged-in. Two delegates supply the start and alert argument
 * types.
 */
using OceanSync.DesktopApp.Models.EventArguments;

namespace OceanSync.Models.Interfaces
{
    public delegate void SyncAlertHandler(object sender, OceanSyncAlertEventArgs args);

    public delegate void SyncStartHandler(object sender, OceanSyncStartEventArgs args);

    public interface ISyncEngine
    {
        event EventHandler NotLoggedInNotification;
        event EventHandler SyncFailed;
        event EventHandler SyncCompleted;
        event SyncStartHandler SyncStarted;
        event SyncAlertHandler SyncAlert;

        Task SyncQueueItems();
    }
}
