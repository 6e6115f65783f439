/*
 * Maps ReportTemplate to ReportTemplate-prefixed columns for EF Core, with CloudID as the key and
 * three bookkeeping properties ignored.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    public class ReportTemplateConfiguration : IEntityTypeConfiguration<ReportTemplate>
    {
        public void Configure(EntityTypeBuilder<ReportTemplate> builder)
        {
            builder.Property(x => x.Id).HasColumnName("ReportTemplateID").HasConversion(new OceanNextGuidConverter()); ;
            // FolderId shares OceanNextGuidConverter with Id, so a folder id here is stored in the
            // same form as the FolderID column in the MeasFolder mapping.
            builder.Property(x => x.FolderId).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("ReportTemplateName");
            builder.Property(x => x.Default).HasColumnName("ReportTemplateDefault");
            // Data gets no converter, so the provider maps it by its CLR type.
            builder.Property(x => x.Data).HasColumnName("ReportTemplateData");
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
            builder.Property(x => x.DeletedState).HasColumnName("ReportTemplateDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("ReportTemplateDeletedDate");
            builder.HasKey(x => x.CloudID);
            builder.Ignore(x=>x.EntityType);
            builder.Ignore(x=>x.SyncedIndex);
            builder.Ignore(x=>x.SharedIndex);
        }
    }
}
