/*
 * Hands out a new forwarding logger for each category and ignores the category name; Dispose has
 * nothing to release.
 */
using Microsoft.Extensions.Logging;
using System;

namespace OceanSync.DesktopApp.Models.LogProviders
{
    public class OceanSyncDebugProvider : ILoggerProvider, IDisposable
    {
        public ILogger CreateLogger(string categoryName)
        {
            return new OceanSyncDebugLogger();
        }

        public void Dispose()
        {
        }
    }
}
