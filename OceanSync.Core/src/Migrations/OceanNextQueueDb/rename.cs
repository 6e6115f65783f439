/*
 * Renames the CloudShareTitle column to CloudShareComment in the SessionTemplate and SessionMeas
 * tables, and reverses that rename on rollback. EF Core calls Up when the database moves forward
 * past this migration and Down when it is rolled back below it. Each method issues two
 * RenameColumn operations and nothing else, so existing values carry over under the new name.
 * BuildTargetModel describes the whole schema as it stands once Up has run, and serves as this
 * migration's target model. Nothing here reads or writes row data directly.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using OceanSync.Core.Data;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb;

/// <summary>
/// The DbContext attribute binds this migration to OceanNextQueueDbContext, so it only applies to
/// databases managed through that context. EF sorts migrations by the id string in the Migration
/// attribute, and the migrations history table records that id. Changing the id makes EF treat the
/// migration as one it has not yet applied.
/// </summary>
[DbContext(typeof(OceanNextQueueDbContext))]
[Migration("20230223163437_rename")]
public class rename : Migration
{
    /// <summary>
    /// Both renames keep each column's data and type, and only the name changes. For example, a
    /// SessionTemplate row whose CloudShareTitle held some text holds the same text in
    /// CloudShareComment after Up. The model built below already expects CloudShareComment in both
    /// tables, so entity code reading that property needs Up to have run.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
            // RenameColumn takes the current column name first, then the table, then the new name.
            // Swapping the first and third arguments would target a column that does not exist yet
            // at this point.
            migrationBuilder.RenameColumn(
                "CloudShareTitle", "SessionTemplate", "CloudShareComment");

            // The same rename is applied to the SessionMeas table. The two calls are independent,
            // so their order does not matter, but both must run for the model below to match the
            // database.
            migrationBuilder.RenameColumn(
                "CloudShareTitle", "SessionMeas", "CloudShareComment");
        }

    /// <summary>
    /// Down undoes Up by renaming CloudShareComment back to CloudShareTitle in the same two tables,
    /// again keeping stored values. It must stay the exact mirror of Up. A column touched in one
    /// method and not the other would leave the schema out of step with the previous migration's
    /// model after a rollback.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
            // These arguments mirror the Up call: the name being changed is CloudShareComment, the
            // table is SessionTemplate, and the restored name is CloudShareTitle.
            migrationBuilder.RenameColumn(
                "CloudShareComment", "SessionTemplate", "CloudShareTitle");

            // Mirror of the SessionMeas rename in Up; as in Up, the two Down calls can run in
            // either order.
            migrationBuilder.RenameColumn(
                "CloudShareComment", "SessionMeas", "CloudShareTitle");
        }

    /// <summary>
    /// Builds the full EF model as it stands after this migration. Each Entity block lists the
    /// properties, their store types, any column name that differs from the property name, the key
    /// and the table name. Two more pairs of blocks then add the parent–child relationships. EF
    /// reads this as the migration's target model, the schema the operations in Up are meant to
    /// reach. Entities are referenced by type-name strings, so renaming a CLR class does not change
    /// this model.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        // Records the EF Core product version string as an annotation on the model. It is metadata
        // only and creates or alters no table.
        modelBuilder.HasAnnotation("ProductVersion", "6.0.4");

        // SyncManifest is keyed by EntityType alone, so the table holds at most one row per
        // EntityType value. No value generation is set on that key, so the caller supplies it.
        // SharedIndex and SyncedIndex are non-nullable ints, so an entity that leaves them unset
        // writes 0.
        modelBuilder.Entity("OceanSync.Core.Data.Entities.SyncManifest", b =>
        {
            // Throughout this model, every bool and int property, nullable or not, is stored in an
            // INTEGER column. Every string and Guid property is stored in a TEXT column.
            b.Property<int>("EntityType")
                .HasColumnType("INTEGER");

            b.Property<int>("SharedIndex")
                .HasColumnType("INTEGER");

            b.Property<int>("SyncedIndex")
                .HasColumnType("INTEGER");

            // A single-column key on EntityType, with no ValueGeneratedOnAdd, means inserting a
            // second row with the same EntityType is rejected rather than given a new key.
            b.HasKey("EntityType");

            b.ToTable("SyncManifest");
        });

        // CloudUser is keyed by the string CloudUserId, which is marked ValueGeneratedOnAdd. Its
        // other columns are optional text except IsTrusted. IsTrusted is a non-nullable bool
        // stored as INTEGER, so it is written as false when the entity leaves it unset.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.CloudUser", b =>
        {
            b.Property<string>("CloudUserId")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<string>("CloudUserCompany")
                .HasColumnType("TEXT");

            b.Property<string>("CloudUserEmail")
                .HasColumnType("TEXT");

            b.Property<string>("CloudUserFirstName")
                .HasColumnType("TEXT");

            b.Property<string>("CloudUserLastName")
                .HasColumnType("TEXT");

            b.Property<string>("CloudUserPhone")
                .HasColumnType("TEXT");

            b.Property<bool>("IsTrusted")
                .HasColumnType("INTEGER");

            b.HasKey("CloudUserId");

            b.ToTable("CloudUser");
        });

        // Dept follows a layout it shares with Facility, Generator, Room, Tube, UserDefEquipment,
        // ReportTemplate, SessionTemplate, SessionMeas and the three folder tables. That layout
        // has a nullable Guid CloudID as primary key and a separate required string Id. It also
        // carries BlockSync, Dirty, Hash, RowVersion, OwnerId, and a pair of deleted-state
        // columns. Many properties map to columns prefixed with the table name; for example,
        // ControlNum becomes DeptControlNum.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.Dept", b =>
        {
            // CloudID is declared Guid? but is the primary key, so it cannot be null once saved.
            // With ValueGeneratedOnAdd, EF fills in a new Guid on insert when the entity arrives
            // without one.
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            // HasColumnName separates the property from the column. The property is ControlNum in
            // code, but the column is DeptControlNum, so raw SQL and any later renaming migration
            // must use the column name.
            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("DeptControlNum");

            // DeletedDateTime uses the DATETIME store type under the column DeptDeletedDate. The
            // nullable int DeletedState is a separate column, so a row may carry either, both or
            // neither.
            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("DeptDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("DeptDeletedState");

            // Dirty and BlockSync are non-nullable bools, so each row stores a definite true or
            // false for them rather than null.
            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            // FacilityId is required, so the FacilityID column is NOT NULL. No relationship to
            // Facility is configured in this model, however, so the database enforces no foreign
            // key. A Dept row can therefore name a FacilityID that has no matching Facility row.
            b.Property<string>("FacilityId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("FacilityID");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("DeptFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("DeptFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("DeptFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("DeptFreeText4");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            // Id is required and maps to DeptID, but it is not the key, and this model declares no
            // index on it. The schema described here therefore does not reject two rows with the
            // same DeptID.
            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("DeptID");

            b.Property<bool>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("DeptIsActive");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("DeptName");

            // OwnerId maps to CloudOwnerID in every table in this model that has the property.
            // Queries across those tables can use that one column name.
            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            // RowVersion is a plain nullable int here. Nothing in this model marks it as a
            // concurrency token, so EF does not add it to the conditions of UPDATE or DELETE
            // statements.
            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("Dept");
        });

        // Facility uses the shared layout. Each of its address and contact properties maps to a
        // Facility-prefixed column; for example, Address1 is stored as FacilityAddress1.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.Facility", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<string>("Address1")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityAddress1");

            b.Property<string>("Address2")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityAddress2");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<string>("City")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityCity");

            b.Property<string>("ContactPerson")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityContactPerson");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityControlNum");

            b.Property<string>("Country")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityCountry");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("FacilityDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("FacilityDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            // Email is stored as FacilityEmail here. SessionMeas keeps its own copy in a separate
            // FacilityEMail column, spelled with a capital M, and nothing in this model links the
            // two.
            b.Property<string>("Email")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityEmail");

            b.Property<string>("Fax")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityFax");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityFreeText4");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            // Facility's string Id is stored as FacilityID. Dept uses the same column name for its
            // required FacilityId, which lets SQL join the two tables on that column.
            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("FacilityID");

            b.Property<bool>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("FacilityIsActive");

            b.Property<string>("MobilePhone")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityMobilePhone");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<string>("Phone")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityPhone");

            b.Property<string>("PostalCode")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityPostalCode");

            b.Property<string>("Province")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityProvince");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("Facility");
        });

        // Generator uses the shared layout. Its required RoomId refers to a room by value only,
        // since no relationship to Room is configured here.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.Generator", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorControlNum");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("GeneratorDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("GeneratorDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorFreeText4");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorID");

            // IncludeInReports is a non-nullable bool on Generator but nullable on Tube. A
            // Generator row therefore always stores true or false, while a Tube row may store
            // null.
            b.Property<bool>("IncludeInReports")
                .HasColumnType("INTEGER")
                .HasColumnName("GeneratorIncludeInReports");

            b.Property<bool>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("GeneratorIsActive");

            b.Property<string>("Manufacturer")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorManufacturer");

            b.Property<string>("Model")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorModel");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            // RoomID is NOT NULL for Generator but nullable on MeasFolder and SessionMeas. An
            // insert of a Generator without a room value is rejected by the database.
            b.Property<string>("RoomId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("RoomID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.Property<string>("SerialNum")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorSerialNum");

            b.Property<string>("WaveformType")
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorWaveformType");

            b.HasKey("CloudID");

            b.ToTable("Generator");
        });

        // MeasFolder links to its parent only through the required ParentFolderID text column. No
        // self-referencing relationship is configured, so the database checks neither that the
        // parent exists nor that folders form no loop.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.MeasFolder", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            // The three folder tables map their deleted-state properties to the same column names,
            // FolderDeletedDate and FolderDeletedState. The names do not clash because each folder
            // type has its own table.
            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("FolderDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("FolderDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("FolderName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<string>("ParentFolderId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("ParentFolderID");

            b.Property<string>("RoomId")
                .HasColumnType("TEXT")
                .HasColumnName("RoomID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("MeasFolder");
        });

        // ReportTemplate holds its content in Data, a byte array stored in a BLOB column named
        // ReportTemplateData. DataVersion, a non-nullable int, sits beside it. FolderId is
        // optional text, so FolderID may be null.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.ReportTemplate", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<byte[]>("Data")
                .HasColumnType("BLOB")
                .HasColumnName("ReportTemplateData");

            b.Property<int>("DataVersion")
                .HasColumnType("INTEGER");

            // Default is a non-nullable bool stored as ReportTemplateDefault. No constraint here
            // limits how many rows may have it set.
            b.Property<bool>("Default")
                .HasColumnType("INTEGER")
                .HasColumnName("ReportTemplateDefault");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("ReportTemplateDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("ReportTemplateDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FolderId")
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("ReportTemplateID");

            // LastModifiedDateTime has no HasColumnName, so the column keeps the property name in
            // each table that has it, always with the DATETIME store type.
            b.Property<DateTime?>("LastModifiedDateTime")
                .HasColumnType("DATETIME");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("ReportTemplateName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("ReportTemplate");
        });

        // ReportTemplateFolder has the same columns as MeasFolder without RoomID, and its parent
        // link is likewise an unchecked required ParentFolderID.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.ReportTemplateFolder", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("FolderDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("FolderDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("FolderName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<string>("ParentFolderId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("ParentFolderID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("ReportTemplateFolder");
        });

        // Room refers to its department by value in the required DeptID column, the same column
        // name Dept uses for its own string Id.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.Room", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("RoomControlNum");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("RoomDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("RoomDeletedState");

            b.Property<string>("DepartmentId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("DeptID");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("RoomFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("RoomFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("RoomFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("RoomFreeText4");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("RoomID");

            // InspectionIntervalMonths and NextInspectionDate are independent nullable columns.
            // The schema does not derive one from the other.
            b.Property<int?>("InspectionIntervalMonths")
                .HasColumnType("INTEGER")
                .HasColumnName("RoomInspectionIntervalMonths");

            b.Property<bool>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("RoomIsActive");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("RoomName");

            b.Property<DateTime?>("NextInspectionDate")
                .HasColumnType("DATETIME")
                .HasColumnName("RoomNextInspectionDate");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("Room");
        });

        // SessionMeas stores its own copies of facility, department and room fields, such as
        // names, addresses, free texts and their labels, as plain columns. These columns have no
        // relationship to the source tables, so nothing in the schema updates them when those rows
        // change. Its CloudShareComment column is one of the two that Up renames.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            // This column is named CloudShareComment only after Up runs; before that it is
            // CloudShareTitle. This model therefore matches a database that is at or past this
            // migration.
            b.Property<string>("CloudShareComment")
                .HasColumnType("TEXT");

            // CloudShareDateTime is declared with the TEXT store type, while this entity's
            // DeletedDateTime and LastModifiedDateTime use DATETIME. Each column keeps the type
            // name given here.
            b.Property<DateTime?>("CloudShareDateTime")
                .HasColumnType("TEXT");

            b.Property<string>("CloudShareMessage")
                .HasColumnType("TEXT");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT");

            b.Property<byte[]>("Data")
                .HasColumnType("BLOB");

            // Among the tables in this model with a DataVersion column, only SessionMeas lets it
            // be null. ReportTemplate, SessionTemplate and both child tables declare it as a
            // non-nullable int.
            b.Property<int?>("DataVersion")
                .HasColumnType("INTEGER");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("SessionMeasDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("SessionMeasDeletedState");

            b.Property<string>("DeptControlNum")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("DeptFreeText4Label")
                .HasColumnType("TEXT");

            // DeptId, FacilityId, FolderId and RoomId on SessionMeas map to the same column names
            // that Room, Dept and Generator use for their required references. Here, however, all
            // four are optional and may be null.
            b.Property<string>("DeptId")
                .HasColumnType("TEXT")
                .HasColumnName("DeptID");

            b.Property<string>("DeptName")
                .HasColumnType("TEXT");

            b.Property<string>("Descr")
                .HasColumnType("TEXT");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<int?>("DisplayDocType")
                .HasColumnType("INTEGER");

            b.Property<string>("FacilityAddress1")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityAddress2")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityCity")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityContactPerson")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityControlNum")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityCountry")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityEMail")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFax")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityFreeText4Label")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityId")
                .HasColumnType("TEXT")
                .HasColumnName("FacilityID");

            b.Property<string>("FacilityMobilePhone")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityName")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityPhone")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityPostalCode")
                .HasColumnType("TEXT");

            b.Property<string>("FacilityProvince")
                .HasColumnType("TEXT");

            b.Property<string>("FolderId")
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            // FormerMeasScreenMode, FormerSimpleDoc, RequiredSignatureIsMissing and Signed are
            // nullable, so a row can hold null in each, which is distinct from 0 or false.
            b.Property<int?>("FormerMeasScreenMode")
                .HasColumnType("INTEGER");

            b.Property<bool?>("FormerSimpleDoc")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4Label")
                .HasColumnType("TEXT");

            b.Property<byte[]>("GIFScreenshot")
                .HasColumnType("BLOB");

            b.Property<string>("GeneratorSummary")
                .HasColumnType("TEXT");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            // Id is required and stored as SessionMeasID, the same name the child table gives its
            // foreign key column. The child's foreign key, though, points at this table's Guid
            // CloudID key, not at this string column.
            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("SessionMeasID");

            b.Property<string>("Inspector")
                .HasColumnType("TEXT");

            b.Property<string>("InspectorCompany")
                .HasColumnType("TEXT");

            b.Property<string>("InspectorEmail")
                .HasColumnType("TEXT");

            b.Property<DateTime?>("LastModifiedDateTime")
                .HasColumnType("DATETIME");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("SessionName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<bool?>("RequiredSignatureIsMissing")
                .HasColumnType("INTEGER");

            b.Property<string>("RoomControlNum")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("RoomFreeText4Label")
                .HasColumnType("TEXT");

            b.Property<string>("RoomId")
                .HasColumnType("TEXT")
                .HasColumnName("RoomID");

            b.Property<string>("RoomName")
                .HasColumnType("TEXT");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.Property<bool?>("Signed")
                .HasColumnType("INTEGER");

            b.Property<string>("Title")
                .HasColumnType("TEXT");

            b.Property<string>("TubeSummary")
                .HasColumnType("TEXT");

            b.Property<string>("Version")
                .HasColumnType("TEXT");

            b.HasKey("CloudID");

            // Up and Down address this table by the name given here, so the table name and those
            // RenameColumn calls must agree.
            b.ToTable("SessionMeas");
        });

        // SessionMeasChild is keyed by its string Id, stored as SessionMeasChildID. No value
        // generation is configured, so the caller sets a unique Id before saving. SessionMeasID is
        // a non-nullable Guid, which the relationship near the end of this model makes the foreign
        // key to SessionMeas.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeasChild", b =>
        {
            b.Property<string>("Id")
                .HasColumnType("TEXT")
                .HasColumnName("SessionMeasChildID");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT");

            b.Property<byte[]>("Data")
                .HasColumnType("BLOB");

            b.Property<int>("DataVersion")
                .HasColumnType("INTEGER");

            b.Property<string>("Descr")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4Label")
                .HasColumnType("TEXT");

            b.Property<DateTime?>("LastModifiedDateTime")
                .HasColumnType("DATETIME");

            // ListOrder is a nullable int with no index or uniqueness. Two children of the same
            // session may share a value or both have none.
            b.Property<int?>("ListOrder")
                .HasColumnType("INTEGER");

            b.Property<string>("MeasName")
                .HasColumnType("TEXT");

            b.Property<int?>("MeasScreenMode")
                .HasColumnType("INTEGER");

            b.Property<Guid>("SessionMeasID")
                .HasColumnType("TEXT");

            b.Property<string>("Title")
                .HasColumnType("TEXT");

            b.Property<string>("Version")
                .HasColumnType("TEXT");

            b.HasKey("Id");

            // This index on the foreign key column lets a session's children, and the rows a
            // cascade delete removes, be found by parent without scanning the whole table.
            b.HasIndex("SessionMeasID");

            b.ToTable("SessionMeasChild");
        });

        // SessionTemplate has the same sharing, data and free-text columns as SessionMeas, but no
        // copied facility, department or room fields. Its CloudShareComment column is the other
        // one that Up renames.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplate", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<string>("CloudShareComment")
                .HasColumnType("TEXT");

            b.Property<DateTime?>("CloudShareDateTime")
                .HasColumnType("TEXT");

            b.Property<string>("CloudShareMessage")
                .HasColumnType("TEXT");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT");

            b.Property<byte[]>("Data")
                .HasColumnType("BLOB");

            b.Property<int>("DataVersion")
                .HasColumnType("INTEGER");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("SessionTemplateDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("SessionTemplateDeletedState");

            b.Property<string>("Descr")
                .HasColumnType("TEXT");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FolderId")
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            b.Property<int?>("FormerMeasScreenMode")
                .HasColumnType("INTEGER");

            b.Property<bool?>("FormerSimpleDoc")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4Label")
                .HasColumnType("TEXT");

            b.Property<byte[]>("GIFScreenshot")
                .HasColumnType("BLOB");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            // HideDuringQuickCheckDialogs, Protected and TemplateEditingDisabled are nullable, so
            // an unset value is stored as null rather than false or 0.
            b.Property<bool?>("HideDuringQuickCheckDialogs")
                .HasColumnType("INTEGER");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("SessionTemplateID");

            b.Property<DateTime?>("LastModifiedDateTime")
                .HasColumnType("DATETIME");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("SessionTemplateName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<int?>("Protected")
                .HasColumnType("INTEGER");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.Property<bool?>("TemplateEditingDisabled")
                .HasColumnType("INTEGER");

            b.Property<string>("Title")
                .HasColumnType("TEXT");

            b.Property<string>("Version")
                .HasColumnType("TEXT");

            b.HasKey("CloudID");

            b.ToTable("SessionTemplate");
        });

        // SessionTemplateChild mirrors SessionMeasChild. It has a caller-supplied string key
        // stored as SessionTemplateChildID and a non-nullable Guid SessionTemplateId that becomes
        // the foreign key to SessionTemplate.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateChild", b =>
        {
            b.Property<string>("Id")
                .HasColumnType("TEXT")
                .HasColumnName("SessionTemplateChildID");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT");

            b.Property<byte[]>("Data")
                .HasColumnType("BLOB");

            b.Property<int>("DataVersion")
                .HasColumnType("INTEGER");

            b.Property<string>("Descr")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText1Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText2Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText3Label")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT");

            b.Property<string>("FreeText4Label")
                .HasColumnType("TEXT");

            b.Property<DateTime?>("LastModifiedDateTime")
                .HasColumnType("DATETIME");

            b.Property<int?>("ListOrder")
                .HasColumnType("INTEGER");

            b.Property<int?>("MeasScreenMode")
                .HasColumnType("INTEGER");

            b.Property<Guid>("SessionTemplateId")
                .HasColumnType("TEXT");

            b.Property<string>("TemplateName")
                .HasColumnType("TEXT");

            b.Property<string>("Title")
                .HasColumnType("TEXT");

            b.Property<string>("Version")
                .HasColumnType("TEXT");

            b.HasKey("Id");

            // Indexed for the same reason as SessionMeasChild's parent column: loading and
            // cascade-deleting a template's children look rows up by this value.
            b.HasIndex("SessionTemplateId");

            b.ToTable("SessionTemplateChild");
        });

        // SessionTemplateFolder is the third folder table. It matches MeasFolder's columns without
        // RoomID and adds the nullable HideDuringQuickCheckDialogs.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateFolder", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("FolderDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("FolderDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<bool?>("HideDuringQuickCheckDialogs")
                .HasColumnType("INTEGER");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("FolderID");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("FolderName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<string>("ParentFolderId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("ParentFolderID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.HasKey("CloudID");

            b.ToTable("SessionTemplateFolder");
        });

        // SharedRow has a composite key of SharedRowID, SharedRowTableCode and SharedRowUserEMail.
        // The same row id can appear once per combination of table code and e-mail. For example,
        // id X with table code 1 for two different addresses is two rows, while repeating all
        // three values is rejected.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SharedRow", b =>
        {
            b.Property<string>("SharedRowID")
                .HasColumnType("TEXT");

            b.Property<int>("SharedRowTableCode")
                .HasColumnType("INTEGER");

            b.Property<string>("SharedRowUserEMail")
                .HasColumnType("TEXT");

            // SharedRowCloudUserID is required but not part of the key, and no relationship to
            // CloudUser is configured. It is a plain NOT NULL text column.
            b.Property<string>("SharedRowCloudUserID")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<string>("SharedRowComment")
                .HasColumnType("TEXT");

            b.Property<bool>("SharedRowEntityDeleted")
                .HasColumnType("INTEGER");

            // Both SharedRow date columns use the TEXT store type. SharedRowShareStatus and
            // SharedRowTableCode are non-nullable ints, so they are written as 0 when unset.
            b.Property<DateTime?>("SharedRowLastSyncDateTime")
                .HasColumnType("TEXT");

            b.Property<string>("SharedRowMessage")
                .HasColumnType("TEXT");

            b.Property<DateTime?>("SharedRowShareDateTime")
                .HasColumnType("TEXT");

            b.Property<int>("SharedRowShareStatus")
                .HasColumnType("INTEGER");

            // Key parts are taken in the order listed, so the primary key leads with SharedRowID.
            // A lookup by SharedRowID alone can use the key's ordering, while one by table code or
            // e-mail alone cannot.
            b.HasKey("SharedRowID", "SharedRowTableCode", "SharedRowUserEMail");

            b.ToTable("SharedRow");
        });

        // Tube uses the shared layout and refers to its generator only through the value in the
        // required GeneratorID column. Its two double properties, ComprPaddleEquivThickMMAl and
        // TotalInherentFiltration, are nullable and stored in REAL columns.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.Tube", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<double?>("ComprPaddleEquivThickMMAl")
                .HasColumnType("REAL")
                .HasColumnName("TubeComprPaddleEquivThickMMAl");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("TubeControlNum");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("TubeDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("TubeDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("TubeFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("TubeFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("TubeFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("TubeFreeText4");

            b.Property<string>("GeneratorId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("GeneratorID");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("TubeID");

            // IncludeInReports and IsActive are nullable on Tube, unlike the non-nullable IsActive
            // on Dept, Facility, Room and Generator. Tube rows can therefore store null for both.
            b.Property<bool?>("IncludeInReports")
                .HasColumnType("INTEGER")
                .HasColumnName("TubeIncludeInReports");

            b.Property<string>("InsertType")
                .HasColumnType("TEXT")
                .HasColumnName("TubeInsertType");

            b.Property<bool?>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("TubeIsActive");

            b.Property<string>("Manufacturer")
                .HasColumnType("TEXT")
                .HasColumnName("TubeManufacturer");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("TubeName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.Property<string>("SerialNum")
                .HasColumnType("TEXT")
                .HasColumnName("TubeSerialNum");

            b.Property<double?>("TotalInherentFiltration")
                .HasColumnType("REAL")
                .HasColumnName("TubeTotalInherentFiltration");

            b.Property<string>("Usage")
                .HasColumnType("TEXT")
                .HasColumnName("TubeUsage");

            b.HasKey("CloudID");

            b.ToTable("Tube");
        });

        // UserDefEquipment ties to another record through the required ParentID text column. No
        // relationship is configured, so the schema does not say which table ParentID refers to.
        // Visibility is a nullable int column.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.UserDefEquipment", b =>
        {
            b.Property<Guid?>("CloudID")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<bool>("BlockSync")
                .HasColumnType("INTEGER");

            b.Property<string>("ControlNum")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentControlNum");

            b.Property<DateTime?>("DeletedDateTime")
                .HasColumnType("DATETIME")
                .HasColumnName("UserDefEquipmentDeletedDate");

            b.Property<int?>("DeletedState")
                .HasColumnType("INTEGER")
                .HasColumnName("UserDefEquipmentDeletedState");

            b.Property<bool>("Dirty")
                .HasColumnType("INTEGER");

            b.Property<string>("FreeText1")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentFreeText1");

            b.Property<string>("FreeText2")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentFreeText2");

            b.Property<string>("FreeText3")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentFreeText3");

            b.Property<string>("FreeText4")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentFreeText4");

            b.Property<string>("Hash")
                .HasColumnType("TEXT");

            b.Property<string>("Id")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentID");

            b.Property<bool?>("InclInReports")
                .HasColumnType("INTEGER")
                .HasColumnName("UserDefEquipmentInclInReports");

            b.Property<bool?>("IsActive")
                .HasColumnType("INTEGER")
                .HasColumnName("UserDefEquipmentIsActive");

            b.Property<string>("Manufacturer")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentManufacturer");

            b.Property<string>("Model")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentModel");

            b.Property<string>("Name")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentName");

            b.Property<Guid?>("OwnerId")
                .HasColumnType("TEXT")
                .HasColumnName("CloudOwnerID");

            b.Property<string>("ParentId")
                .IsRequired()
                .HasColumnType("TEXT")
                .HasColumnName("ParentID");

            b.Property<int?>("RowVersion")
                .HasColumnType("INTEGER");

            b.Property<string>("SerialNum")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentSerialNum");

            b.Property<string>("Type")
                .HasColumnType("TEXT")
                .HasColumnName("UserDefEquipmentType");

            b.Property<int?>("Visibility")
                .HasColumnType("INTEGER")
                .HasColumnName("UserDefEquipmentVisibility");

            b.HasKey("CloudID");

            b.ToTable("UserDefEquipment");
        });

        // This second Entity block for SessionMeasChild adds only its relationship. Each child
        // needs a SessionMeas, and the link runs through SessionMeasID to the parent's CloudID
        // key. Deleting a SessionMeas row deletes its children by cascade.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeasChild", b =>
        {
            // HasOne names the reference navigation SessionMeas on the child, and WithMany names
            // the collection SessionMeasChildren on the parent. Both names must match the entity
            // properties for EF to bind them.
            b.HasOne("OceanSync.Core.Data.MyBox.SessionMeas", "SessionMeas")
                .WithMany("SessionMeasChildren")
                .HasForeignKey("SessionMeasID")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("SessionMeas");
        });

        // Templates get the same shape. SessionTemplateChild rows need a SessionTemplate, link
        // through SessionTemplateId to its CloudID, and are deleted along with their parent.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateChild", b =>
        {
            b.HasOne("OceanSync.Core.Data.MyBox.SessionTemplate", "SessionTemplate")
                .WithMany("SessionTemplateChildren")
                .HasForeignKey("SessionTemplateId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("SessionTemplate");
        });

        // These last two blocks register the collection navigations on the parent entities,
        // completing the two relationships declared above, and add no columns.
        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
        {
            b.Navigation("SessionMeasChildren");
        });

        modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplate", b =>
        {
            b.Navigation("SessionTemplateChildren");
        });
    }
}
