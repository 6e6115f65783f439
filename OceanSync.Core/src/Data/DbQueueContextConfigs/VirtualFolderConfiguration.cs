/*
 * Maps VirtualFolder and stores Id, converted by the custom GUID converter, in column ID. No
 * HasKey call is made, so EF Core's convention picks the property named Id as the primary key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    public class VirtualFolderConfiguration : IEntityTypeConfiguration<VirtualFolder>
    {
        public void Configure(EntityTypeBuilder<VirtualFolder> builder)
        {
            builder.Property(x => x.Id).HasColumnName("ID")
                .HasConversion(new OceanNextGuidConverter());

            builder.Property(x => x.Descr).HasColumnName("Descr");

            builder.Property(x => x.BlockSync).HasColumnName("BlockSync");
        }
    }
}
