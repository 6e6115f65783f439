/*
 * Maps UserDefEquipment onto its table for EF Core. Most properties are renamed to columns with a
 * "UserDefEquipment" prefix, for example Name to UserDefEquipmentName and Type to
 * UserDefEquipmentType. Id and ParentId are stored as strings through the non-nullable Guid
 * converter, and OwnerId and CloudID through the nullable one. Id becomes the primary key, and
 * EntityType, SyncedIndex and SharedIndex are left unmapped.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class UserDefEquipmentConfiguration : IEntityTypeConfiguration<UserDefEquipment>
    {
        public void Configure(EntityTypeBuilder<UserDefEquipment> builder)
        {
            builder.Property(x => x.Id).HasColumnName("UserDefEquipmentID").HasConversion<string>(new OceanNextGuidConverter());
            // ParentId goes through the non-nullable converter, so its column holds a Guid string
            // rather than the nullable form used by OwnerId.
            builder.Property(x => x.ParentId).HasColumnName("ParentID").HasConversion<string>(new OceanNextGuidConverter());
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
            // The owner column is named CloudOwnerID, as in the other configurations, rather than
            // taking the prefix used for this entity.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion<string>(new OceanNextNullableGuidConverter());
            // CloudID has no explicit column name, so it maps to a column called CloudID.
            builder.Property(x => x.CloudID).HasConversion<string>(new OceanNextNullableGuidConverter());
            builder.Property(x => x.RegistrationNum).HasColumnName("UserDefEquipmentRegistrationNum");
            builder.Property(x => x.DeletedState).HasColumnName("UserDefEquipmentDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("UserDefEquipmentDeletedDate");

            builder.HasKey(x => x.Id);

            // These properties get no columns, so they exist only in memory.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
