/*
 * Defines the Entity Framework Core context for this program's own database, with one set per
 * queue, response, completed, telemetry, cache and waveform table. The SyncQueueAndCaches
 * migration creates or extends each of those tables.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data.Entities;

namespace OceanSync.Core.Data
{
    /// <summary>
    /// This program's own database: the command queue, the responses still to send, the completed
    /// commands, telemetry and the caches of cloud data.
    /// </summary>
    public class SyncDbContext : DbContext
    {
        public SyncDbContext(DbContextOptions<SyncDbContext> options) : base(options) { }

        public DbSet<OceanQueueItem> QueueItem { get; set; }
        public DbSet<OceanResponseItem> ResponseItem { get; set; }
        public DbSet<OceanCompletedItem> CompletedItem { get; set; }
        public DbSet<TelemetricData> TelemetricsData { get; set; }
        public DbSet<OceanSyncTelemetricItem> TelemetricItem { get; set; }
        public DbSet<CloudMessage> CacheMessages { get; set; }
        public DbSet<CloudNews> CacheNews { get; set; }
        public DbSet<CloudSyncNotification> CacheCloudSyncNotifications { get; set; }
        public DbSet<CacheManifest> CacheManifest { get; set; }
        public DbSet<Waveform> WaveformQueue { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // The three cache keys are supplied by the caller rather than generated. This is why
            // CacheNews' integer Id carries no autoincrement in the migration, unlike
            // CompletedItem's.
            modelBuilder.Entity<CloudMessage>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<CloudNews>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<CloudSyncNotification>().Property(x => x.Id).ValueGeneratedNever();
            // CacheManifest holds one row per CommandType, its integer key.
            modelBuilder.Entity<CacheManifest>().HasKey(x => x.CommandType);
        }
    }
}
