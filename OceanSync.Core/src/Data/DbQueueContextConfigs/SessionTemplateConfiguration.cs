/*
 * Maps SessionTemplate for the queue database's EF Core context. It keys rows on CloudID, names
 * the template columns, converts Id and FolderId with OceanNextGuidConverter and loads
 * SessionTemplateChildren with each template.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

internal class SessionTemplateConfiguration : IEntityTypeConfiguration<SessionTemplate>
{
	public void Configure(EntityTypeBuilder<SessionTemplate> builder)
	{
		builder.Property(x => x.Id).HasColumnName("SessionTemplateID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.FolderId).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
		builder.Property(x => x.Name).HasColumnName("SessionTemplateName");
		builder.Property(x => x.DeletedState).HasColumnName("SessionTemplateDeletedState");
		builder.Property(x => x.DeletedDateTime).HasColumnName("SessionTemplateDeletedDate");
		// This CloudID key is also what SessionTemplateChild.SessionTemplateId refers to in this
		// context, so a child's SessionTemplateId must hold its template's CloudID.
		builder.HasKey(x => x.CloudID);
		builder.Navigation(x => x.SessionTemplateChildren).AutoInclude();
		builder.Ignore(x => x.EntityType);
		builder.Ignore(x => x.SyncedIndex);
		builder.Ignore(x => x.SharedIndex);
	}
}
