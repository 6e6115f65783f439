/*
 * Maps the Generator entity onto columns prefixed with Generator, declares Id as its key and keeps
 * three properties out of the model. Id and RoomId share one converter type, so both are written
 * in the same braced upper-case text, while the owner and cloud identifiers use a separate
 * nullable converter.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class GeneratorConfiguration : IEntityTypeConfiguration<Generator>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Generator> builder)
        {
            builder.Property(x => x.Id).HasColumnName("GeneratorID").HasConversion(new OceanNextGuidConverter());
            // RoomID has no Generator prefix and holds a room identifier in the same text form as
            // the key, so it can be matched against the RoomID text in other tables.
            builder.Property(x => x.RoomId).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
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

            // CloudOwnerID is the same column name that the other entity configurations use for
            // OwnerId.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.RegistrationNum).HasColumnName("GeneratorRegistrationNum");

            // The lower-case p in Usepurpose is kept in both the property name and the column
            // name.
            builder.Property(x => x.Usepurpose).HasColumnName("GeneratorUsepurpose");
            builder.Property(x => x.DateOfManufacture).HasColumnName("GeneratorDateOfManufacture");
            builder.Property(x => x.DateOfInstallation).HasColumnName("GeneratorDateOfInstallation");
            builder.Property(x => x.MaxkVp).HasColumnName("GeneratorMaxkVp");
            builder.Property(x => x.MaxmA).HasColumnName("GeneratorMaxmA");
            builder.Property(x => x.DeletedState).HasColumnName("GeneratorDeletedState");
            // The column name ends in Date although the property is DeletedDateTime.
            builder.Property(x => x.DeletedDateTime).HasColumnName("GeneratorDeletedDate");

            builder.HasKey(f => f.Id);

            // These three properties are excluded, so EF neither reads nor writes columns for
            // them.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
