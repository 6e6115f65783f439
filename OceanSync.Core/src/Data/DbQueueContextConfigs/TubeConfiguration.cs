/*
 * Maps Tube to columns mostly prefixed with Tube. Id and GeneratorId pass through the custom GUID
 * converter, and EntityType, SyncedIndex and SharedIndex are kept out of the table. The class has
 * no access modifier, so it is internal to its assembly.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    class TubeConfiguration : IEntityTypeConfiguration<Tube>
    {
        public void Configure(EntityTypeBuilder<Tube> builder)
        {
            // Id is mapped and converted but is not the key; the primary key is CloudID, set
            // further down.
            builder.Property(x => x.Id).HasColumnName("TubeID")
                .HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.GeneratorId).HasColumnName("GeneratorID")
                .HasConversion(new OceanNextGuidConverter());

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

            // Unlike the two GUID columns above, OwnerId is mapped without a converter, so it is
            // stored with the provider's default mapping for its type.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");

            builder.Property(x => x.RegistrationNum).HasColumnName("TubeRegistrationNum");

            builder.Property(x => x.DeletedState).HasColumnName("TubeDeletedState");

            builder.Property(x => x.DeletedDateTime).HasColumnName("TubeDeletedDate");

            // CloudID gets no explicit column name or converter, so the key column is named
            // CloudID and uses the default mapping for its type.
            builder.HasKey(x => x.CloudID);

            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
