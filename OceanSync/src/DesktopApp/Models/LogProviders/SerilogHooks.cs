/*
 * Supplies archive hooks for the file sink that compress rolled log files at the optimal level;
 * each access builds a new instance.
 */
using Serilog.Sinks.File.Archive;
using System.IO.Compression;

namespace OceanSync.DesktopApp.Models.LogProviders
{
    public class SerilogHooks
    {

        public static ArchiveHooks ArchiveOlderLogsHook =>
            new ArchiveHooks(CompressionLevel.Optimal, null);
    }
}
