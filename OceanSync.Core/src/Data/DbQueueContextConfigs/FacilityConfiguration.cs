/*
 * Maps the Facility entity onto prefixed columns for EF Core: each mapped property gets a column
 * name starting with Facility, except OwnerId, and Id passes through OceanNextGuidConverter on the
 * way to and from the database. The key is CloudID, not Id, and three bookkeeping properties are
 * left out of the table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    internal class FacilityConfiguration : IEntityTypeConfiguration<Facility>
    {
        public void Configure(EntityTypeBuilder<Facility> builder)
        {
            // Id is a plain converted column and not the key; a change to the converter alters how
            // every stored FacilityID value is read and written.
            builder.Property(x => x.Id).HasColumnName("FacilityID").HasConversion(new OceanNextGuidConverter()); ;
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
            // OwnerId uses the unprefixed CloudOwnerID column name, the same one the other entity
            // configurations here map it to.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
            builder.Property(x => x.RegistrationNum).HasColumnName("FacilityRegistrationNum");
            builder.Property(x => x.DeletedState).HasColumnName("FacilityDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("FacilityDeletedDate");
            // CloudID has no explicit column name, so EF Core's naming convention maps it to a
            // column named after the property.
            builder.HasKey(x => x.CloudID);
            builder.Ignore(x=>x.EntityType);
            builder.Ignore(x=>x.SyncedIndex);
            builder.Ignore(x=>x.SharedIndex);
        }
    }
}
