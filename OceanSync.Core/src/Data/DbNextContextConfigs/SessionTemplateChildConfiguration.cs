/*
 * Maps SessionTemplateChild in the Next database: Id and SessionTemplateId get column names and
 * OceanNextGuidConverter, Id is the key, and each child belongs to one SessionTemplate.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;
namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class SessionTemplateChildConfiguration : IEntityTypeConfiguration<SessionTemplateChild>
    {
        public void Configure(EntityTypeBuilder<SessionTemplateChild> builder)
        {
            builder.Property(x => x.Id).HasColumnName("SessionTemplateChildID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.SessionTemplateId).HasColumnName("SessionTemplateId").HasConversion(new OceanNextGuidConverter());
            builder.HasKey(tempChild => tempChild.Id);

            // HasForeignKey without HasPrincipalKey points SessionTemplateId at SessionTemplate's
            // primary key, which the Next configuration of SessionTemplate sets to Id.
            builder.HasOne(tempChild => tempChild.SessionTemplate)
            .WithMany(temp => temp.SessionTemplateChildren)
            .HasForeignKey(tempChild => tempChild.SessionTemplateId);

        }
    }
}
