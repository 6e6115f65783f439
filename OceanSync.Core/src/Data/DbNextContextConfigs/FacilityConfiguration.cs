/*
 * Maps the Facility entity onto a table whose columns mostly carry a Facility prefix, declares Id
 * as its key and keeps three properties out of the model. Identifier properties are stored as text
 * through converters rather than as native Guid columns, so every read and write of them passes
 * through a string conversion.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class FacilityConfiguration : IEntityTypeConfiguration<Facility>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Facility> builder)
        {
            // The key is stored as braced upper-case text, and queries that filter by Id are
            // translated through the same converter, so the column's exact text format matters for
            // matching.
            builder.Property(x => x.Id).HasColumnName("FacilityID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.ControlNum).HasColumnName("FacilityControlNum");
            builder.Property(x => x.Name).HasColumnName("FacilityName");
            builder.Property(x => x.Address1).HasColumnName("FacilityAddress1");
            builder.Property(x => x.Address2).HasColumnName("FacilityAddress2");
            builder.Property(x => x.City).HasColumnName("FacilityCity");
            builder.Property(x => x.Province).HasColumnName("FacilityProvince");
            builder.Property(x => x.PostalCode).HasColumnName("FacilityPostalCode");
            builder.Property(x => x.Country).HasColumnName("FacilityCountry");
            builder.Property(x => x.ContactPerson).HasColumnName("FacilityContactPerson");
            builder.Property(x => x.Email).HasColumnName("FacilityEmail");
            builder.Property(x => x.Phone).HasColumnName("FacilityPhone");
            builder.Property(x => x.MobilePhone).HasColumnName("FacilityMobilePhone");
            builder.Property(x => x.Fax).HasColumnName("FacilityFax");
            builder.Property(x => x.IsActive).HasColumnName("FacilityIsActive");
            builder.Property(x => x.FreeText1).HasColumnName("FacilityFreeText1");
            builder.Property(x => x.FreeText2).HasColumnName("FacilityFreeText2");
            builder.Property(x => x.FreeText3).HasColumnName("FacilityFreeText3");
            builder.Property(x => x.FreeText4).HasColumnName("FacilityFreeText4");

            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            // No column name is given here, so EF's naming convention names the column after the
            // property, CloudID.
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.RegistrationNum).HasColumnName("FacilityRegistrationNum");
            builder.Property(x => x.DeletedState).HasColumnName("FacilityDeletedState");
            // The property and column names differ here: DeletedDateTime is stored in a column
            // whose name ends in Date.
            builder.Property(x => x.DeletedDateTime).HasColumnName("FacilityDeletedDate");

            builder.HasKey(f => f.Id);

            // Ignored properties have no column, and removing one of these lines makes EF expect a
            // matching column.
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }
}
