/*
 * Maps SessionMeas onto the Next database for EF Core. Each mapped property gets a column name,
 * OceanNextGuidConverter handles Id and the DeptId, FacilityId, FolderId and RoomId links, and
 * OceanNextNullableGuidConverter handles OwnerId and CloudID. Id is the primary key, and
 * SessionMeasChildren load with each session. The class is internal, so only this assembly can use
 * it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;
namespace OceanSync.Core.Data.DbNextContextConfigs
{
    internal class SessionMeasConfiguration : IEntityTypeConfiguration<SessionMeas>
    {
        public void Configure(EntityTypeBuilder<SessionMeas> builder)
        {
            builder.Property(x => x.Id).HasColumnName("SessionMeasID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.DeptId).HasColumnName("DeptID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.Name).HasColumnName("SessionName");
            builder.Property(x => x.FacilityId).HasColumnName("FacilityID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.FolderId).HasColumnName("FolderID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.RoomId).HasColumnName("RoomID").HasConversion(new OceanNextGuidConverter());
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID").HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.CloudID).HasConversion(new OceanNextNullableGuidConverter());
            builder.Property(x => x.DeletedState).HasColumnName("SessionMeasDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("SessionMeasDeletedDate");
            // ReportNum through ExpectedSignatureIsMissing get column names equal to their
            // property names, which matches what convention would give; the explicit calls fix
            // those names in place.
            builder.Property(x => x.ReportNum).HasColumnName("ReportNum");
            builder.Property(x => x.InspectorLicenseNum).HasColumnName("InspectorLicenseNum");
            builder.Property(x => x.InspectorRegistrationNum).HasColumnName("InspectorRegistrationNum");
            builder.Property(x => x.InspectorCompanyRegistrationNum).HasColumnName("InspectorCompanyRegistrationNum");
            builder.Property(x => x.SignatureState).HasColumnName("SignatureState");
            builder.Property(x => x.ExpectedSignatureIsMissing).HasColumnName("ExpectedSignatureIsMissing");

            // AutoInclude loads SessionMeasChildren with every SessionMeas query unless the query
            // calls IgnoreAutoIncludes, so reading a session also reads its children's rows.
            builder.Navigation(x => x.SessionMeasChildren).AutoInclude(true);

            builder.HasKey(x => x.Id);

            // Ignored properties
            builder.Ignore(x => x.EntityType);
            builder.Ignore(x => x.SyncedIndex);
            builder.Ignore(x => x.SharedIndex);
        }
    }

}
