/*
 * Maps the MeasFolder entity to columns prefixed with Folder, with Id as its key and three
 * properties excluded from the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class MeasFolderConfiguration : IEntityTypeConfiguration<MeasFolder>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<MeasFolder> builder)
        {
            builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.RoomId).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
            // RoomID and ParentFolderID use the same converter as the key, so a parent reference
            // is stored in exactly the text form of the parent's FolderID.
            builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("FolderName");

            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            // CloudID keeps the property name as its column name, since none is given.
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");

            builder.HasKey(f => f.Id);

            // Excluded properties need no column.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }

}
