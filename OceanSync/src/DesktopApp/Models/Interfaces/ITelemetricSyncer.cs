/*
 * Contract to sync all telemetrics and to queue an exception.
 */
namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface ITelemetricSyncer
    {
        Task SyncAllTelemetrics();
        Task AddExceptionToQueue(Exception exception);
    }
}
