/*
 * EF Core context over a SQLite file whose path is given per instance, so each instance opens its
 * own database file. It exposes five section tables, each keyed by its own ID column. The
 * constructor records the entity types of those five sets, and GetKnownTables hands callers a
 * read-only view of them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using OceanSync.Core.Data.Entities.ExposureLogs;

namespace OceanSync.Core.Data
{
    public class ExposureDbContext : DbContext
    {
        private string path;
        /// <summary>
        /// Entity types of the five DbSets, filled once in the constructor and only read
        /// afterwards.
        /// </summary>
        List<IEntityType> KnownTables;

        public ExposureDbContext(string path)
        {
            // Path is stored before the table list is built, since reading a DbSet's EntityType
            // builds the model, which runs OnConfiguring and needs path.
            this.path = path;

            KnownTables = new List<IEntityType>()
            {
                Section.EntityType, SectionExposure.EntityType, SectionExposureAttach.EntityType,
                SectionExposureMeas.EntityType, SectionMeterProbe.EntityType
            };
        }

        /// <summary>
        /// Callers get a read-only wrapper, so they cannot add or remove entries in the underlying
        /// list.
        /// </summary>
        public IReadOnlyCollection<IEntityType> GetKnownTables() => KnownTables.AsReadOnly();

        public DbSet<SectionItem> Section { get; set; }
        public DbSet<SectionExposureItem> SectionExposure { get; set; }
        public DbSet<SectionExposureAttachItem> SectionExposureAttach { get; set; }
        public DbSet<SectionExposureMeasItem> SectionExposureMeas { get; set; }
        public DbSet<SectionMeterProbeItem> SectionMeterProbe { get; set; }

        /// <summary>
        /// The connection string is the stored path alone; an invalid path surfaces only when the
        /// database is first opened.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            => optionsBuilder.UseSqlite($"Data Source = {this.path}");

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Keys are declared explicitly because names such as SectionID on SectionItem do not
            // match EF Core's Id or type-name-plus-Id conventions.
            modelBuilder.Entity<SectionItem>().HasKey(e => e.SectionID);
            modelBuilder.Entity<SectionExposureItem>().HasKey(e => e.SectionExposureID);
            modelBuilder.Entity<SectionExposureAttachItem>().HasKey(e => e.SectionExposureAttachID);
            modelBuilder.Entity<SectionExposureMeasItem>().HasKey(e => e.SectionExposureMeasID);
            modelBuilder.Entity<SectionMeterProbeItem>().HasKey(e => e.SectionMeterProbeID);
        }
    }
}
