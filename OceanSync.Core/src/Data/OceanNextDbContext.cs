/*
 * EF Core context for the MyBox data, which receives its provider and connection through options
 * passed in rather than configuring them itself. It exposes eighteen tables: facility, department
 * and room; measurement folders, sessions and session children; generators, tubes and user-defined
 * equipment; session and report templates with their folders; cloud users; and virtual folders,
 * shared rows and a current-version record. OnModelCreating applies one configuration class per
 * entity from DbNextContextConfigs, so each entity's mapping lives in its class rather than here.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data
{
    public class OceanNextDbContext : DbContext
    {
        /// <summary>
        /// With no OnConfiguring override, the options passed in must already select a database
        /// provider and connection, or the context fails when first used.
        /// </summary>
        public OceanNextDbContext(DbContextOptions<OceanNextDbContext> options) : base(options) { }

        #region MYBOX
        /// <summary>
        /// Facility, department and room sets, followed by measurement folders and session
        /// measurement rows with their child rows.
        /// </summary>
        public DbSet<Facility> Facility { get; set; }
        public DbSet<Dept> Dept { get; set; }
        public DbSet<Room> Room { get; set; }
        public DbSet<MeasFolder> MeasFolder { get; set; }
        public DbSet<SessionMeas> SessionMeas { get; set; }
        public DbSet<SessionMeasChild> SessionMeasChild { get; set; }

        public DbSet<Generator> Generator { get; set; }
        public DbSet<Tube> Tube { get; set; }
        public DbSet<UserDefEquipment> UserDefEquipment { get; set; }

        /// <summary>
        /// Session templates have child and folder tables, while report templates have only a
        /// folder table.
        /// </summary>
        public DbSet<SessionTemplate> SessionTemplate { get; set; }
        public DbSet<SessionTemplateChild> SessionTemplateChild { get; set; }
        public DbSet<SessionTemplateFolder> SessionTemplateFolder { get; set; }

        public DbSet<ReportTemplate> ReportTemplate { get; set; }
        public DbSet<ReportTemplateFolder> ReportTemplateFolder { get; set; }

        public DbSet<CloudUser> CloudUser { get; set; }

        public DbSet<VirtualFolder> VirtualFolder { get; set; }
        public DbSet<SharedRow> SharedRow { get; set; }
        public DbSet<CurrentVersion> CurrentVersion { get; set; }
        #endregion

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base call runs first so the configurations below are applied on top of the
            // default model.
            base.OnModelCreating(modelBuilder);

            // Each line maps exactly one DbSet; a DbSet added without a matching line here falls
            // back to EF Core conventions for keys and columns.
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.FacilityConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.DepartmentConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.RoomConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.MeasFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SessionMeasConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SessionMeasChildConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.GeneratorConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.TubeConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.UserDefEquipmentConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.ReportTemplateConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.ReportTemplateFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SessionTemplateConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SessionTemplateChildConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SessionTemplateFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.VirtualFolderConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.CloudUserConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.SharedRowConfiguration());
            modelBuilder.ApplyConfiguration(new DbNextContextConfigs.CurrentVersionConfiguration());
        }
    }
}
