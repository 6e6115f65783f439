/*
 * Maps ReportTemplateFolder onto the Next database's folder columns for EF Core: each mapped
 * property gets its column name, Id and ParentFolderId pass through OceanNextGuidConverter,
 * OwnerId and CloudID pass through OceanNextNullableGuidConverter, and Id is the primary key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;
namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class ReportTemplateFolderConfiguration : IEntityTypeConfiguration<ReportTemplateFolder>
    {
        public void Configure(EntityTypeBuilder<ReportTemplateFolder> builder)
        {
            builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("FolderName");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            // CloudID has no HasColumnName, so EF Core uses the property name CloudID as its
            // column name.
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");

            // Id, not CloudID, is the key, so EF Core tracks at most one folder instance per Id in
            // a context.
            builder.HasKey(x => x.Id);

            // Ignored properties
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
