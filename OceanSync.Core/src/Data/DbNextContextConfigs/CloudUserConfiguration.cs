/*
 * Maps CloudUser for EF Core: CloudUserId goes through the custom GUID converter and is the
 * primary key, and IsTrusted is stored in the CloudUserTrusted column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class CloudUserConfiguration : IEntityTypeConfiguration<CloudUser>
    {
        public void Configure(EntityTypeBuilder<CloudUser> builder)
        {
            builder.Property(x => x.CloudUserId).HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.IsTrusted).HasColumnName("CloudUserTrusted");

            builder.HasKey(x => x.CloudUserId);
        }
    }
}
