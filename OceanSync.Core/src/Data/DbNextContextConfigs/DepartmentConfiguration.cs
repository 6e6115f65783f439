/*
 * Maps Dept to prefixed columns such as DeptName and DeptDeletedState. Its identifier columns go
 * through the custom GUID converters, and EntityType, SyncedIndex and SharedIndex are kept out of
 * the table. Properties not named here keep their own names as column names by EF Core convention.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    /// <summary>
    /// Maps Dept. The key is Id, and CloudID is an ordinary column.
    /// </summary>
    public class DepartmentConfiguration : IEntityTypeConfiguration<Dept>
    {
        public void Configure(EntityTypeBuilder<Dept> builder)
        {
            builder.Property(x => x.Id).HasColumnName("DeptID")
                .HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.FacilityId).HasColumnName("FacilityID")
                .HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.ControlNum).HasColumnName("DeptControlNum");

            builder.Property(x => x.Name).HasColumnName("DeptName");

            builder.Property(x => x.IsActive).HasColumnName("DeptIsActive");

            builder.Property(x => x.FreeText1).HasColumnName("DeptFreeText1");

            builder.Property(x => x.FreeText2).HasColumnName("DeptFreeText2");

            builder.Property(x => x.FreeText3).HasColumnName("DeptFreeText3");

            builder.Property(x => x.FreeText4).HasColumnName("DeptFreeText4");

            // OwnerId and CloudID use the nullable GUID converter rather than the one applied to
            // Id and FacilityId.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID")
                .HasConversion(new OceanNextNullableGuidConverter());

            // No column name is given, so the column takes the property name CloudID.
            builder.Property(x => x.CloudID)
                .HasConversion(new OceanNextNullableGuidConverter());

            builder.Property(x => x.DeletedState).HasColumnName("DeptDeletedState");

            builder.Property(x => x.DeletedDateTime).HasColumnName("DeptDeletedDate");

            builder.HasKey(x => x.Id);

            // Ignored properties get no column, so EF Core neither saves values set on them nor
            // fills them from queried rows.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
