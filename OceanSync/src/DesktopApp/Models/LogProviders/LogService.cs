/*
 * Keeps debug log entries in memory and renders the most recent ones as text. Each instance
 * subscribes itself to the static observer when it is built, so every log pushed there is appended
 * to this list. The list itself is the lock object for every append, read and clear.
 * GetFormattedLogs copies the matching entries while holding the lock and builds the text after
 * releasing it, so a long render does not hold up new pushes.
 */
using Microsoft.Extensions.Logging;
using OceanSync.DesktopApp.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace OceanSync.DesktopApp.Models.LogProviders
{
    public class LogService : IOceanSyncDebugObservable
    {
        /// <summary>
        /// Entries are appended in arrival order and removed only by Clear, so TakeLast returns the
        /// newest ones.
        /// </summary>
        private List<LogEntry> _logEntries;
        public LogService()
        {
            _logEntries = new List<LogEntry>();

            // Registering here is what routes logs from every OceanSyncDebugLogger into this list.
            OceanSyncDebugObserver.Subscribe(this);
        }

        public void PushDebugLog<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            lock (_logEntries)
            {
                // State and the formatted message are turned into strings at push time; EventTime
                // uses the current culture's long-time pattern ("T"), so it has no date.
                _logEntries.Add(new LogEntry()
                {
                    LogLevel = logLevel,
                    EventId = eventId,
                    State = state!.ToString(),
                    Exception = exception,
                    FormattedLogString = formatter.Invoke(state, exception),
                    EventTime = DateTime.Now.ToString("T"),
                });
            }
        }

        public string GetFormattedLogs(string logLevel, int numberOfRows = 500)
        {
            List<LogEntry> formattedLogEntries;

            lock (_logEntries)
            {
                // A null or empty level returns the newest rows of any level; with 800 entries and
                // the default 500, entries 301 to 800 are returned.
                if (string.IsNullOrEmpty(logLevel))
                {
                    formattedLogEntries = _logEntries.TakeLast(numberOfRows).ToList();
                }
                else
                {
                    // Keeps entries at the chosen level or more severe, then the newest
                    // numberOfRows of those; SelectedLogLevel is rebuilt for every entry tested.
                    formattedLogEntries = _logEntries.Where(x => SelectedLogLevel(logLevel).Contains(x.LogLevel)).ToList().TakeLast(numberOfRows).ToList();
                }
            }

            StringBuilder sb = new StringBuilder();

            foreach (var logEntry in formattedLogEntries)
            {
                // Each entry becomes a blank line, a header such as "[14:05:09] [WARNING]", and
                // then the formatted message.
                sb.AppendLine().AppendLine($"[{logEntry.EventTime}] [{logEntry.LogLevel.ToString().ToUpper()}]").AppendLine(logEntry.FormattedLogString);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the chosen level and every level more severe: "Warning" gives Critical, Error and
        /// Warning; an unknown string gives all six.
        /// </summary>
        private List<LogLevel> SelectedLogLevel(string logLevel)
        {
            List<LogLevel> logLevels = new List<LogLevel>();
            logLevels.Add(LogLevel.Critical);
            logLevels.Add(LogLevel.Error);
            // The match is case-sensitive against the enum names, so "warning" matches nothing and
            // returns all six levels; LogLevel.None is never included.
            if (logLevel == LogLevel.Error.ToString())
            {
                return logLevels;
            }

            logLevels.Add(LogLevel.Warning);
            if (logLevel == LogLevel.Warning.ToString())
            {
                return logLevels;
            }

            logLevels.Add(LogLevel.Information);
            if (logLevel == LogLevel.Information.ToString())
            {
                return logLevels;
            }

            logLevels.Add(LogLevel.Debug);
            if (logLevel == LogLevel.Debug.ToString())
            {
                return logLevels;
            }

            logLevels.Add(LogLevel.Trace);

            return logLevels;
        }

        public void Clear()
        {
            lock (_logEntries)
            {
                _logEntries.Clear();
            }
        }
    }
}
