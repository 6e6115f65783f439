/*
 * Mutex kinds: database locked, Ocean running, OceanSync syncing.
 */
namespace OceanSync.DesktopApp.Models.Services
{
    public enum MutexType
    {
        DatabaseLocked,
        OceanIsRunning,
        OceanSyncIsSyncing,
    }
}
