using OceanSync.Core.Helper;

using System.Collections.Concurrent;
using System.Threading;
using System.Windows;

namespace OceanSync.DesktopApp.Models.Services
{
    /// <summary>
    /// Coordinates with companion apps through named system-wide mutexes, one fixed name per
    /// MutexType.
    /// </summary>
    public class MutexService
    {
        /// <summary>
        /// Fixed names shared with the other apps; changing one breaks the coordination.
        /// </summary>
        private readonly ConcurrentDictionary<MutexType, string> MutexDictionary;
        /// <summary>
        /// Only the mutexes this process created and owns, so only these can be released here.
        /// </summary>
        private readonly ConcurrentDictionary<MutexType, Mutex> CreatedMutexDictionary;

        #region MutexID

        private readonly string OceanNextId = "8DC0B6A5-0506-4D17-82B0-CCBD491590C3";
        private readonly string OceanDBMutexId = "6BEDD930-D115-4921-952B-22762A023042";
        private readonly string OceanSyncIsSyncingId = "30EB3D94-9EA6-47C5-8A0F-84AC562AE2BD";

        #endregion

        private readonly object _lock = new object();

        public MutexService()
        {
            CreatedMutexDictionary = new ConcurrentDictionary<MutexType, Mutex>();
            MutexDictionary = new ConcurrentDictionary<MutexType, string>();
            MutexDictionary.TryAdd(MutexType.OceanIsRunning, OceanNextId);
            MutexDictionary.TryAdd(MutexType.DatabaseLocked, OceanDBMutexId);
            MutexDictionary.TryAdd(MutexType.OceanSyncIsSyncing, OceanSyncIsSyncingId);
        }

        /// <summary>
        /// Tells you if the mutex exists
        /// </summary>
        /// <param name="mutexType"></param>
        /// <returns>Returns true of the mtuex exists othewise false</returns>
        public bool IsMutexOpen(MutexType mutexType)
        {
            lock (_lock)
            {
                var opened = Mutex.TryOpenExisting(MutexDictionary[mutexType], out var mutex);
                mutex?.Dispose();
                return opened;
            }
        }

        /// <summary>
        /// Creates a mutex unless it exists already.
        /// </summary>
        /// <param name="mutexType"></param>
        public void CreateMutex(MutexType mutexType)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                lock (_lock)
                {
                    if (Mutex.TryOpenExisting(MutexDictionary[mutexType], out var mutex))
                    {
                        mutex.Dispose();
                        return;
                    }
                    // Created initially owned; if another process creates the name between the
                    // check and here, this process does not own it and does not keep it.
                    var createdMutex = new Mutex(true, MutexDictionary[mutexType], out var createdNew);
                    if (!createdNew || !CreatedMutexDictionary.TryAdd(mutexType, createdMutex))
                        createdMutex.Dispose();
                }
            });
        }

        /// <summary>
        /// Clears/releases the mutex
        /// </summary>
        /// <param name="mutexType"></param>
        public void ClearMutex(MutexType mutexType)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                lock (_lock)
                {
                    if (CreatedMutexDictionary.TryGetValue(mutexType, out var mutex))
                    {
                        // Also dispatched, because release must happen on the same thread that
                        // acquired the mutex.
                        mutex.ReleaseMutex();
                        mutex.Dispose();
                    }
                    // Removed even when absent, so a repeated clear does nothing.
                    CreatedMutexDictionary.TryRemove(mutexType, out var _);
                }
            });
        }
    }
}
