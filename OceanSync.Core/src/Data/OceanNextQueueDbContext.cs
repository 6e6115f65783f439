/*
 * Defines the Entity Framework Core context of the queue database, with one set for the sync
 * manifest, one for cloud users and one per MyBox record type, shared rows included.
 * OnModelCreating keys the manifest by entity type and converts the cloud user key. It then
 * applies one configuration class per record type, including two child configurations that have no
 * set of their own. The options, and so the provider and connection, come in through the
 * constructor.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data
{
    /// <summary>
    /// Queue database that holds pulled cloud rows until they are written to the Next database,
    /// plus the sync manifest; its schema comes from the OceanNextQueueDb migrations.
    /// </summary>
    public class OceanNextQueueDbContext : DbContext
    {
        /// <summary>
        /// The generic options type ties this constructor to this context, so options registered
        /// for another context do not satisfy it.
        /// </summary>
        public OceanNextQueueDbContext(DbContextOptions<OceanNextQueueDbContext> options) : base(options) { }

        public DbSet<SyncManifest> SyncManifest { get; set; }
        public DbSet<CloudUser> CloudUser { get; set; }

        #region MYBOX
        public DbSet<Dept> Dept { get; set; }
        public DbSet<Facility> Facility { get; set; }
        public DbSet<Generator> Generator { get; set; }
        public DbSet<MeasFolder> MeasFolder { get; set; }
        public DbSet<ReportTemplate> ReportTemplate { get; set; }
        public DbSet<ReportTemplateFolder> ReportTemplateFolder { get; set; }
        public DbSet<Room> Room { get; set; }
        public DbSet<SessionMeas> SessionMeas { get; set; }
        public DbSet<SessionTemplate> SessionTemplate { get; set; }
        public DbSet<SessionTemplateFolder> SessionTemplateFolder { get; set; }
        public DbSet<Tube> Tube { get; set; }
        public DbSet<UserDefEquipment> UserDefEquipment { get; set; }
        public DbSet<SharedRow> SharedRow { get; set; }
        #endregion

        /// <summary>
        /// The model must stay equal to the migrations snapshot, or Migrate refuses to run.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // the caller sets the entity type, so the key is never generated
            modelBuilder.Entity<SyncManifest>(builder =>
            {
                // With EntityType as the key, there is at most one manifest row per entity type;
                // adding a second row for the same type fails on the key.
                builder.HasKey(x => x.EntityType);
                builder.Property(x => x.EntityType).ValueGeneratedNever();
            });

            modelBuilder.Entity<CloudUser>(builder =>
            {
                // The conversion applies to CloudUserId wherever it is read or written, including
                // its use as the key declared next.
                builder.Property(x => x.CloudUserId).HasConversion(new OceanNextGuidConverter());
                builder.HasKey(x => x.CloudUserId);
            });

            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.FacilityConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.DepartmentConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.RoomConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.MeasFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SessionMeasConfiguration());
            // No DbSet above matches SessionMeasChild or SessionTemplateChild; the child
            // configurations here are where their mapping is set up.
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SessionMeasChildConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.GeneratorConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.TubeConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.UserDefEquipmentConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.ReportTemplateConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.ReportTemplateFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SessionTemplateConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SessionTemplateChildConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SessionTemplateFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbQueueContextConfigs.SharedRowConfiguration());
        }
    }
}
