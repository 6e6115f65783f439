/*
 * Maps SharedRow for EF Core with two Guid-to-string conversions, a three-part composite key and
 * one unmapped property.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    public class SharedRowConfiguration : IEntityTypeConfiguration<SharedRow>
    {
        public void Configure(EntityTypeBuilder<SharedRow> builder)
        {
            builder.Property(x => x.SharedRowCloudUserID).HasConversion<string>(new OceanNextGuidConverter());
            // Without the generic argument, the provider type is taken from the converter itself.
            builder.Property(x => x.SharedRowID).HasConversion(new OceanNextGuidConverter());

            // A row is identified only by the combination of ID, table code and e-mail, so one ID
            // can appear once per table code and address.
            builder.HasKey(x => new { x.SharedRowID, x.SharedRowTableCode, x.SharedRowUserEMail });

            builder.Ignore(x => x.SharedRowSharedIndex);
        }
    }
}
