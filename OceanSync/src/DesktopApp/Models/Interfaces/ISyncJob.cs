/*
 * One sync job, run with an optional correlation id.
 */
namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface ISyncJob
    {
        Task DoSyncJob(string? correlationId = null);
    }
}
