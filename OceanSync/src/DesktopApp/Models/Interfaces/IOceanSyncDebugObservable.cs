/*
 * Receives debug log entries with ILogger.Log's parameters; formatter turns state and exception
 * into text.
 */
using Microsoft.Extensions.Logging;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IOceanSyncDebugObservable
    {
        void PushDebugLog<TState>(LogLevel logLevel, EventId eventId, TState state,
                Exception? exception, Func<TState, Exception?, string> formatter);
    }
}
