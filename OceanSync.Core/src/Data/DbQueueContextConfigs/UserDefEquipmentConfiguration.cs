/*
 * Maps UserDefEquipment to columns prefixed with UserDefEquipment and converts Id and ParentId
 * with the custom GUID converter. Rows are keyed on CloudID rather than Id, and EntityType,
 * SyncedIndex and SharedIndex are left unmapped. Other properties fall back to EF Core naming
 * conventions.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    public class UserDefEquipmentConfiguration : IEntityTypeConfiguration<UserDefEquipment>
    {
        public void Configure(EntityTypeBuilder<UserDefEquipment> builder)
        {
            builder.Property(x => x.Id).HasColumnName("UserDefEquipmentID")
                .HasConversion(new OceanNextGuidConverter());

            // The ParentID column name has no UserDefEquipment prefix, unlike the descriptive
            // columns below.
            builder.Property(x => x.ParentId).HasColumnName("ParentID")
                .HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.Name).HasColumnName("UserDefEquipmentName");

            builder.Property(x => x.Type).HasColumnName("UserDefEquipmentType");

            builder.Property(x => x.Manufacturer).HasColumnName("UserDefEquipmentManufacturer");

            builder.Property(x => x.SerialNum).HasColumnName("UserDefEquipmentSerialNum");

            builder.Property(x => x.IsActive).HasColumnName("UserDefEquipmentIsActive");

            builder.Property(x => x.ControlNum).HasColumnName("UserDefEquipmentControlNum");

            builder.Property(x => x.InclInReports).HasColumnName("UserDefEquipmentInclInReports");

            builder.Property(x => x.FreeText1).HasColumnName("UserDefEquipmentFreeText1");

            builder.Property(x => x.FreeText2).HasColumnName("UserDefEquipmentFreeText2");

            builder.Property(x => x.FreeText3).HasColumnName("UserDefEquipmentFreeText3");

            builder.Property(x => x.FreeText4).HasColumnName("UserDefEquipmentFreeText4");

            builder.Property(x => x.Model).HasColumnName("UserDefEquipmentModel");

            builder.Property(x => x.Visibility).HasColumnName("UserDefEquipmentVisibility");

            // OwnerId is stored in the CloudOwnerID column name that the other mappings also use,
            // and it has no converter.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");

            builder.Property(x => x.RegistrationNum).HasColumnName("UserDefEquipmentRegistrationNum");

            builder.Property(x => x.DeletedState).HasColumnName("UserDefEquipmentDeletedState");

            builder.Property(x => x.DeletedDateTime).HasColumnName("UserDefEquipmentDeletedDate");

            // The key is CloudID, not the converted Id, so key lookups such as Find and change
            // tracking identify rows by CloudID. CloudID has no explicit column name or converter.
            builder.HasKey(x => x.CloudID);

            // These three properties are excluded from the model, so they are neither persisted
            // nor populated when rows are queried.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
