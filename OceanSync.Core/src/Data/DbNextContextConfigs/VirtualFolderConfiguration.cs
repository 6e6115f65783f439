/*
 * Maps VirtualFolder with just three columns: an Id stored as a string through the Guid converter
 * and used as the primary key, plus Descr and BlockSync.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class VirtualFolderConfiguration : IEntityTypeConfiguration<VirtualFolder>
    {
        public void Configure(EntityTypeBuilder<VirtualFolder> builder)
        {
            builder.Property(x => x.Id).HasColumnName("ID").HasConversion<string>(new OceanNextGuidConverter());
            builder.Property(x => x.Descr).HasColumnName("Descr");
            builder.Property(x => x.BlockSync).HasColumnName("BlockSync");

            builder.HasKey(x => x.Id);
        }
    }
}
