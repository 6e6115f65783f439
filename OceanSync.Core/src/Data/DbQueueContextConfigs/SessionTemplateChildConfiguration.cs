/*
 * Maps SessionTemplateChild for the queue database with a caller-assigned Id key and a cascading
 * link to SessionTemplate.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

public class SessionTemplateChildConfiguration : IEntityTypeConfiguration<SessionTemplateChild>
{
	public void Configure(EntityTypeBuilder<SessionTemplateChild> builder)
	{
		builder.Property(x => x.Id).HasColumnName("SessionTemplateChildID").HasConversion(new OceanNextGuidConverter());
		// ValueGeneratedNever stops EF Core from creating Id values, so the code that adds a child
		// must set Id itself.
		builder.Property(x => x.Id).ValueGeneratedNever();
		builder.HasKey(x => x.Id);
		// Without HasPrincipalKey the foreign key targets SessionTemplate's key, which in this
		// context is CloudID, not Id; deleting a template deletes its children.
		builder.HasOne<SessionTemplate>(tempChild => tempChild.SessionTemplate)
			.WithMany(temp => temp.SessionTemplateChildren)
			.HasForeignKey(tempChild => tempChild.SessionTemplateId)
			.OnDelete(DeleteBehavior.Cascade);
	}
}
