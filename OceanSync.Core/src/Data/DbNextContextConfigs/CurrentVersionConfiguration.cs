/*
 * Makes Version the primary key of CurrentVersion, and leaves every other property to EF Core's
 * default naming and type conventions.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class CurrentVersionConfiguration : IEntityTypeConfiguration<CurrentVersion>
    {
        public void Configure(EntityTypeBuilder<CurrentVersion> builder)
        {
            builder.HasKey(x => x.Version);
        }
    }
}
