/*
 * Maps ReportTemplateFolder for the queue database's EF Core context with the folder column names.
 * It keys rows on CloudID rather than Id and leaves EntityType, SyncedIndex and SharedIndex
 * unmapped.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

public class ReportTemplateFolderConfiguration : IEntityTypeConfiguration<ReportTemplateFolder>
{
	public void Configure(EntityTypeBuilder<ReportTemplateFolder> builder)
	{
		builder.Property(x => x.Id).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.ParentFolderId).HasColumnName("ParentFolderID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.Name).HasColumnName("FolderName");
		// OwnerId gets no converter here, so EF Core stores it with its default mapping for the
		// property's type.
		builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
		builder.Property(x => x.DeletedState).HasColumnName("FolderDeletedState");
		builder.Property(x => x.DeletedDateTime).HasColumnName("FolderDeletedDate");
		// CloudID is the key, so a folder needs a CloudID value before EF Core can track it in
		// this context.
		builder.HasKey(x => x.CloudID);
		builder.Ignore(x => x.EntityType);
		builder.Ignore(x => x.SyncedIndex);
		builder.Ignore(x => x.SharedIndex);
	}
}
