/*
 * Configures EF Core's mapping of Generator: properties go to Generator-prefixed columns, the two
 * id properties pass through OceanNextGuidConverter, CloudID is the key, and EntityType,
 * SyncedIndex and SharedIndex are kept out of the table. Configure only describes the model; it
 * reads and writes no rows itself.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    internal class GeneratorConfiguration : IEntityTypeConfiguration<Generator>
    {
        public void Configure(EntityTypeBuilder<Generator> builder)
        {
            builder.Property(x => x.Id).HasColumnName("GeneratorID").HasConversion(new OceanNextGuidConverter()); ;
            // RoomId is converted the same way as Id, so both id columns hold values in one stored
            // form; no relationship to a room entity is configured here.
            builder.Property(x => x.RoomId).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter()); ;
            builder.Property(x => x.ControlNum).HasColumnName("GeneratorControlNum");
            builder.Property(x => x.IsActive).HasColumnName("GeneratorIsActive");
            builder.Property(x => x.Model).HasColumnName("GeneratorModel");
            builder.Property(x => x.Manufacturer).HasColumnName("GeneratorManufacturer");
            builder.Property(x => x.WaveformType).HasColumnName("GeneratorWaveformType");
            builder.Property(x => x.Name).HasColumnName("GeneratorName");
            builder.Property(x => x.SerialNum).HasColumnName("GeneratorSerialNum");
            builder.Property(x => x.IncludeInReports).HasColumnName("GeneratorIncludeInReports");
            builder.Property(x => x.FreeText1).HasColumnName("GeneratorFreeText1");
            builder.Property(x => x.FreeText2).HasColumnName("GeneratorFreeText2");
            builder.Property(x => x.FreeText3).HasColumnName("GeneratorFreeText3");
            builder.Property(x => x.FreeText4).HasColumnName("GeneratorFreeText4");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
            builder.Property(x => x.RegistrationNum).HasColumnName("GeneratorRegistrationNum");
            builder.Property(x => x.Usepurpose).HasColumnName("GeneratorUsepurpose");
            // The date properties and the kVp and mA limits have no converter, so they use the
            // provider's default mapping for their CLR types.
            builder.Property(x => x.DateOfManufacture).HasColumnName("GeneratorDateOfManufacture");
            builder.Property(x => x.DateOfInstallation).HasColumnName("GeneratorDateOfInstallation");
            builder.Property(x => x.MaxkVp).HasColumnName("GeneratorMaxkVp");
            builder.Property(x => x.MaxmA).HasColumnName("GeneratorMaxmA");
            builder.Property(x => x.DeletedState).HasColumnName("GeneratorDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("GeneratorDeletedDate");
            builder.HasKey(x => x.CloudID);
            // Ignored properties are not loaded from or saved to the table, so they hold only
            // whatever values are set in memory.
            builder.Ignore(x=>x.EntityType);
            builder.Ignore(x=>x.SyncedIndex);
            builder.Ignore(x=>x.SharedIndex);
        }
    }
}
