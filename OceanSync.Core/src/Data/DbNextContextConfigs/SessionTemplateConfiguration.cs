/*
 * Maps SessionTemplate onto the Next database for EF Core. It names the columns, routes Id and
 * FolderId through OceanNextGuidConverter and OwnerId and CloudID through
 * OceanNextNullableGuidConverter, keys the table on Id and loads SessionTemplateChildren with each
 * template.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;
namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class SessionTemplateConfiguration : IEntityTypeConfiguration<SessionTemplate>
    {
        /// <summary>
        /// Configures mapping for SessionTemplate
        /// </summary>
        public void Configure(EntityTypeBuilder<SessionTemplate> builder)
        {
            builder.Property(x => x.Id).HasColumnName("SessionTemplateID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.FolderId).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.Name).HasColumnName("SessionTemplateName");
            builder.Property(x => x.DeletedState).HasColumnName("SessionTemplateDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("SessionTemplateDeletedDate");

            // AutoInclude pulls SessionTemplateChildren, which SessionTemplateChildConfiguration
            // ties back through SessionTemplateId, into every SessionTemplate query unless
            // IgnoreAutoIncludes is called.
            builder.Navigation(x => x.SessionTemplateChildren).AutoInclude(true);

            // Id as key is what SessionTemplateChild.SessionTemplateId refers to in this database.
            builder.HasKey(x => x.Id);

            // Ignored properties
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
