/*
 * Maps Room for the queue database's EF Core context: each property gets its room column name, Id
 * and DepartmentId pass through OceanNextGuidConverter, and CloudID is the primary key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

public class RoomConfiguration : IEntityTypeConfiguration<Room>
{
	public void Configure(EntityTypeBuilder<Room> builder)
	{
		// Id is still mapped and converted as RoomID but is not the key, so EF Core does not
		// require Id to be unique in this context.
		builder.Property(x => x.Id).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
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
		// OwnerId has no converter here, unlike the Guid links above.
		builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
		builder.Property(x => x.DeletedState).HasColumnName("RoomDeletedState");
		builder.Property(x => x.DeletedDateTime).HasColumnName("RoomDeletedDate");
		// Because CloudID is the key, a Room must carry a CloudID value before EF Core can track
		// it here.
		builder.HasKey(x => x.CloudID);
		builder.Ignore(x => x.EntityType);
		builder.Ignore(x => x.SyncedIndex);
		builder.Ignore(x => x.SharedIndex);
	}
}
