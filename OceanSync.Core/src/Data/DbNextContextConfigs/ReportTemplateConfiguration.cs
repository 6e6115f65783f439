/*
 * Maps the ReportTemplate entity to columns prefixed with ReportTemplate, with Id as its key and
 * three properties excluded from the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class ReportTemplateConfiguration : IEntityTypeConfiguration<ReportTemplate>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ReportTemplate> builder)
        {
            builder.Property(x => x.Id).HasColumnName("ReportTemplateID").HasConversion(new OceanNextGuidConverter());
            // FolderID is written with the same converter as MeasFolder's key column, so a
            // template's folder reference has the same braced text as that folder's FolderID.
            builder.Property(x => x.FolderId).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("ReportTemplateName");
            builder.Property(x => x.Default).HasColumnName("ReportTemplateDefault");
            // Data is mapped only by column name, so its type and size come from EF conventions.
            builder.Property(x => x.Data).HasColumnName("ReportTemplateData");

            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            // CloudID takes its column name from the property by convention.
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("ReportTemplateDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("ReportTemplateDeletedDate");

            builder.HasKey(f => f.Id);

            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
