/*
 * One log call captured in memory, with its level, event id, state text, exception, rendered
 * message and a local time string.
 */
using Microsoft.Extensions.Logging;
using System;

namespace OceanSync.DesktopApp.Models.LogProviders
{
    public class LogEntry
    {
        public LogLevel LogLevel;
        public EventId EventId;
        public string? State;
        public Exception? Exception;
        public string? FormattedLogString;
        public string EventTime;
    }
}
