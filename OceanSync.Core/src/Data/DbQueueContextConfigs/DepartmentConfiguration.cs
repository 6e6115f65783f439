using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OceanSync.Core.Converters;
using OceanSync.Core.Data.MyBox;

namespace OceanSync.Core.Data.DbQueueContextConfigs
{
    /// <summary>
    /// This class defines how the "dept" table is mapped to the Dept entity class.
    /// It includes the mapping of the column names, primary key, and ignored properties.
    /// In essence, the columns from the "dept" table are mapped to the corresponding properties in the Dept class.
    /// </summary>
    public class DepartmentConfiguration : IEntityTypeConfiguration<Dept>
    {
        /// <summary>
        /// Maps Dept onto its queue table, one column per property, keyed by CloudID; EF Core
        /// applies this when the context builds its model.
        /// </summary>
        public void Configure(EntityTypeBuilder<Dept> builder)
        {
            // Id is stored as text through OceanNextGuidConverter, so queries and joins on DeptID
            // compare the converted text form.
            builder.Property(x => x.Id).HasColumnName("DeptID").HasConversion(new OceanNextGuidConverter()); ;
            // FacilityID must use the same converter as Facility.Id, or matching department rows
            // to their facility would compare different forms.
            builder.Property(x => x.FacilityId).HasColumnName("FacilityID").HasConversion(new OceanNextGuidConverter()); ;
            builder.Property(x => x.ControlNum).HasColumnName("DeptControlNum");
            builder.Property(x => x.Name).HasColumnName("DeptName");
            builder.Property(x => x.IsActive).HasColumnName("DeptIsActive");
            builder.Property(x => x.FreeText1).HasColumnName("DeptFreeText1");
            builder.Property(x => x.FreeText2).HasColumnName("DeptFreeText2");
            builder.Property(x => x.FreeText3).HasColumnName("DeptFreeText3");
            builder.Property(x => x.FreeText4).HasColumnName("DeptFreeText4");
            // CloudOwnerID is the same column name in every table configured here, unlike the
            // other columns, which carry a table prefix.
            builder.Property(x => x.OwnerId).HasColumnName("CloudOwnerID");
            builder.Property(x => x.DeletedState).HasColumnName("DeptDeletedState");
            builder.Property(x => x.DeletedDateTime).HasColumnName("DeptDeletedDate");
            // The key is CloudID rather than Id, so two rows with the same DeptID are allowed as
            // long as their CloudID differs.
            builder.HasKey(x => x.CloudID);
            // These three properties get no column; values set on them are neither saved nor
            // loaded.
            builder.Ignore(x=>x.EntityType);
            builder.Ignore(x=>x.SyncedIndex);
            builder.Ignore(x=>x.SharedIndex);
        }
    }
}
