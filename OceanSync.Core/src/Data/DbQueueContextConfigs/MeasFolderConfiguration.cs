using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    /// <summary>
    /// This class defines how the "measfolder" table is mapped to the MeasFolder entity class.
    /// It includes the mapping of the column names, primary key, and ignored properties.
    /// In essence, the columns from the "measfolder" table are mapped to the corresponding
    /// properties in the MeasFolder class.
    /// </summary>
    public class MeasFolderConfiguration : IEntityTypeConfiguration<MeasFolder>
    {
        /// <summary>
        /// Maps MeasFolder onto its queue table; folders can nest through ParentFolderID.
        /// </summary>
        public void Configure(EntityTypeBuilder<MeasFolder> builder)
        {
            builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter()); ;
            builder.Property(x => x.RoomId).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
            // ParentFolderID uses the same converter as Id, so a child's parent value equals the
            // parent row's FolderID text.
            builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion(new OceanNextGuidConverter()); ;
            builder.Property(x => x.Name).HasColumnName("FolderName");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
            builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");
            // CloudID is the key, so a folder and its parent link by FolderID, not by the key.
            builder.HasKey(x => x.CloudID);
            // Sync-only properties get no column.
            builder.Ignore(x=>x.EntityType);
            builder.Ignore(x=>x.SyncedIndex);
            builder.Ignore(x=>x.SharedIndex);
        }
    }
}
