/*
 * Maps SharedRow for Entity Framework Core with a three-part key and converts both user and row
 * identifiers through OceanNextGuidConverter.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

public class SharedRowConfiguration : IEntityTypeConfiguration<SharedRow>
{
	public void Configure(EntityTypeBuilder<SharedRow> builder)
	{
		// Rows are unique only per ID, table code and email together, so one SharedRowID can
		// appear for several table codes or users.
		builder
			.HasKey(x =>
				new
				{
					SharedRowID = x.SharedRowID,
					SharedRowTableCode = x.SharedRowTableCode,
					SharedRowUserEMail = x.SharedRowUserEMail
				});

		builder.Property(x => x.SharedRowCloudUserID).HasConversion(new OceanNextGuidConverter());
		builder.Property(x => x.SharedRowID).HasConversion(new OceanNextGuidConverter());
		// This index stays outside the mapping and is never persisted.
		builder.Ignore(x => x.SharedRowSharedIndex);
	}
}
