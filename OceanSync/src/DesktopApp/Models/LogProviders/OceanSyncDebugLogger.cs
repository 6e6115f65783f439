/*
 * Logger that forwards every call, at any level, to the static observer, which hands it to each
 * subscriber; scopes are not supported and return null.
 */
using Microsoft.Extensions.Logging;
using System;

namespace OceanSync.DesktopApp.Models.LogProviders
{
    public class OceanSyncDebugLogger : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Accepts every level, so level filtering only happens later when LogService renders
            // logs.
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            OceanSyncDebugObserver.PushLog(logLevel, eventId, state, exception, formatter);
        }
    }
}
