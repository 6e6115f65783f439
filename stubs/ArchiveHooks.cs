// Stand-in for the package Serilog.Sinks.File.Archive, which no registry here serves: only the
// member this program calls. It compresses each log file that the file sink is about to delete
// when it rolls over, so older logs are kept as .gz files.
using System.IO.Compression;

namespace Serilog.Sinks.File.Archive
{
    public class ArchiveHooks : FileLifecycleHooks
    {
        private readonly CompressionLevel _compressionLevel;
        private readonly string _targetDirectory;

        /// <summary>
        /// A null target directory keeps the archive beside the log file.
        /// </summary>
        public ArchiveHooks(CompressionLevel compressionLevel, string targetDirectory)
        {
            _compressionLevel = compressionLevel;
            _targetDirectory = targetDirectory;
        }

        public override void OnFileDeleting(string path)
        {
            var directory = _targetDirectory == null
                ? Path.GetDirectoryName(path)
                : Environment.ExpandEnvironmentVariables(_targetDirectory);
            Directory.CreateDirectory(directory);

            using var source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var target = System.IO.File.Create(Path.Combine(directory, Path.GetFileName(path) + ".gz"));
            using var gzip = new GZipStream(target, _compressionLevel);
            source.CopyTo(gzip);
        }
    }
}
