/*
 * Maps SessionMeas for the queue database's EF Core context. It names the session columns,
 * converts Id and the DeptId, FacilityId, FolderId and RoomId links with OceanNextGuidConverter,
 * keys rows on CloudID and loads SessionMeasChildren with each session. The class is internal to
 * this assembly.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs;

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
		// OwnerId has no converter in this context, unlike the Guid links above it.
		builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
		builder.Property(x => x.DeletedState).HasColumnName("SessionMeasDeletedState");
		builder.Property(x => x.DeletedDateTime).HasColumnName("SessionMeasDeletedDate");
		builder.Property(x => x.ReportNum).HasColumnName("ReportNum");
		builder.Property(x => x.InspectorLicenseNum).HasColumnName("InspectorLicenseNum");
		builder.Property(x => x.InspectorRegistrationNum).HasColumnName("InspectorRegistrationNum");
		builder.Property(x => x.InspectorCompanyRegistrationNum).HasColumnName("InspectorCompanyRegistrationNum");
		builder.Property(x => x.SignatureState).HasColumnName("SignatureState");
		builder.Property(x => x.ExpectedSignatureIsMissing).HasColumnName("ExpectedSignatureIsMissing");
		// With CloudID as the key, EF Core identifies a queued session by CloudID and tracks at
		// most one instance per CloudID in a context.
		builder.HasKey(x => x.CloudID);
		// AutoInclude() with no argument equals AutoInclude(true): the children come with every
		// query unless it calls IgnoreAutoIncludes.
		builder.Navigation(x => x.SessionMeasChildren).AutoInclude();
		builder.Ignore(x => x.EntityType);
		builder.Ignore(x => x.SyncedIndex);
		builder.Ignore(x => x.SharedIndex);
	}
}
