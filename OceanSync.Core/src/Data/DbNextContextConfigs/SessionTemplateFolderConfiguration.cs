/*
 * Maps SessionTemplateFolder onto its table for EF Core. It renames properties to the table's
 * column names, stores Guid properties as strings through the converters, sets Id as the primary
 * key and leaves three properties unmapped.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class SessionTemplateFolderConfiguration : IEntityTypeConfiguration<SessionTemplateFolder>
    {
        public void Configure(EntityTypeBuilder<SessionTemplateFolder> builder)
        {
            // Id and ParentFolderId use the non-nullable Guid converter, while OwnerId and CloudID
            // below use the nullable one.
            builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion<string>(new OceanNextGuidConverter());
            builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion<string>(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("FolderName");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion<string>(new OceanNextNullableGuidConverter());
            // No column name is given, so by convention the column is named CloudID.
            builder.Property(x => x.CloudID).HasConversion<string>(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");

            builder.HasKey(x => x.Id);

            // These three properties get no columns and are neither loaded nor saved for this
            // entity.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
