/*
 * Maps the Tube entity onto its table for EF Core. Most properties are renamed to columns carrying
 * a "Tube" prefix, for example Name to TubeName and SerialNum to TubeSerialNum. Id and GeneratorId
 * are stored as strings through the non-nullable Guid converter, and OwnerId and CloudID through
 * the nullable one. Id is the primary key, and three properties have no columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class TubeConfiguration : IEntityTypeConfiguration<Tube>
    {
        public void Configure(EntityTypeBuilder<Tube> builder)
        {
            // The primary key is kept as text in the TubeID column, so every key read or written
            // passes through the converter.
            builder.Property(x => x.Id).HasColumnName("TubeID").HasConversion<string>(new OceanNextGuidConverter());
            builder.Property(x => x.GeneratorId).HasColumnName("GeneratorID").HasConversion<string>(new OceanNextGuidConverter());
            builder.Property(x => x.ControlNum).HasColumnName("TubeControlNum");
            builder.Property(x => x.IsActive).HasColumnName("TubeIsActive");
            builder.Property(x => x.Name).HasColumnName("TubeName");
            builder.Property(x => x.Manufacturer).HasColumnName("TubeManufacturer");
            builder.Property(x => x.SerialNum).HasColumnName("TubeSerialNum");
            builder.Property(x => x.Usage).HasColumnName("TubeUsage");
            builder.Property(x => x.TotalInherentFiltration).HasColumnName("TubeTotalInherentFiltration");
            builder.Property(x => x.ComprPaddleEquivThickMMAl).HasColumnName("TubeComprPaddleEquivThickMMAl");
            builder.Property(x => x.InsertType).HasColumnName("TubeInsertType");
            builder.Property(x => x.IncludeInReports).HasColumnName("TubeIncludeInReports");
            builder.Property(x => x.FreeText1).HasColumnName("TubeFreeText1");
            builder.Property(x => x.FreeText2).HasColumnName("TubeFreeText2");
            builder.Property(x => x.FreeText3).HasColumnName("TubeFreeText3");
            builder.Property(x => x.FreeText4).HasColumnName("TubeFreeText4");
            // OwnerId maps to CloudOwnerID, the same column name used by the other entity
            // configurations.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion<string>(new OceanNextNullableGuidConverter());
            // No column name is given, so CloudID keeps its property name and is stored as a
            // string, or null when it has no value.
            builder.Property(x => x.CloudID).HasConversion<string>(new OceanNextNullableGuidConverter());
            builder.Property(x => x.RegistrationNum).HasColumnName("TubeRegistrationNum");
            builder.Property(x => x.DeletedState).HasColumnName("TubeDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("TubeDeletedDate");

            builder.HasKey(x => x.Id);

            // EntityType, SyncedIndex and SharedIndex get no columns, so their values are not
            // persisted.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
