/*
 * Maps Room onto the Next database's room columns for EF Core. It gives each property its column
 * name and routes Id and DepartmentId through OceanNextGuidConverter and OwnerId and CloudID
 * through OceanNextNullableGuidConverter. Id is the primary key, and EntityType, SyncedIndex and
 * SharedIndex stay out of the table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;
namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class RoomConfiguration : IEntityTypeConfiguration<Room>
    {
        public void Configure(EntityTypeBuilder<Room> builder)
        {
            builder.Property(x => x.Id).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
            // The property is DepartmentId but the column is DeptID, the same column name that
            // SessionMeas maps its DeptId to.
            builder.Property(x => x.DepartmentId).HasColumnName("DeptID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.ControlNum).HasColumnName("RoomControlNum");
            builder.Property(x => x.Name).HasColumnName("RoomName");
            builder.Property(x => x.IsActive).HasColumnName("RoomIsActive");
            builder.Property(x => x.FreeText1).HasColumnName("RoomFreeText1");
            builder.Property(x => x.FreeText2).HasColumnName("RoomFreeText2");
            builder.Property(x => x.FreeText3).HasColumnName("RoomFreeText3");
            builder.Property(x => x.FreeText4).HasColumnName("RoomFreeText4");
            builder.Property(x => x.NextInspectionDate).HasColumnName("RoomNextInspectionDate");
            builder.Property(x => x.InspectionIntervalMonths).HasColumnName("RoomInspectionIntervalMonths");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            // Without HasColumnName, CloudID keeps its own property name as its column name.
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("RoomDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("RoomDeletedDate");

            // With Id as the key, EF Core can track only one Room instance per Id in a context.
            builder.HasKey(x => x.Id);

            // Ignored properties
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }

}
