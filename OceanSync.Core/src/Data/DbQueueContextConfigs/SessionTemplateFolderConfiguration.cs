/*
 * Maps the SessionTemplateFolder entity for Entity Framework Core by giving its properties their
 * stored column names and passing both folder identifiers through OceanNextGuidConverter. It keys
 * rows on CloudID and leaves three properties out of the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

internal class SessionTemplateFolderConfiguration : IEntityTypeConfiguration<SessionTemplateFolder>
{
	public void Configure(EntityTypeBuilder<SessionTemplateFolder> builder)
	{
		builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.Name).HasColumnName("FolderName");
		builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
		builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
		builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");
		// The primary key is CloudID, not Id, so the FolderID column is an ordinary converted
		// column.
		builder.HasKey(x => x.CloudID);
		// Ignored properties are neither read from nor written to the table.
		builder.Ignore(x => x.EntityType);
		builder.Ignore(x => x.SyncedIndex);
		builder.Ignore(x => x.SharedIndex);
	}
}
