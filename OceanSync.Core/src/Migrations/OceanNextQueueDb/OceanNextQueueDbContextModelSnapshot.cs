/*
 * Describes the database model of OceanNextQueueDbContext for EF Core's migration tooling: which
 * tables exist, which column each entity property maps to, the store types, nullability, keys, one
 * index per child table and two cascading parent-child relationships. BuildModel is the only
 * member. EF Core calls it to rebuild this model in memory, and when a new migration is added it
 * compares the result with the model the context configures now to work out the schema changes.
 * Entities are named by strings, not CLR types, so renaming a class in code does not change this
 * file by itself. The store types (INTEGER for bool, TEXT for Guid and string, BLOB, REAL) follow
 * the EF Core SQLite provider's mappings.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using OceanSync.Core.Data;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    [DbContext(typeof(OceanNextQueueDbContext))]
    partial class OceanNextQueueDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Builds the model in a fixed order: each entity's columns and key first, then four blocks
        /// at the end that reopen SessionMeasChild, SessionTemplateChild, SessionMeas and
        /// SessionTemplate to add foreign keys and navigations. Calling Entity twice with the same
        /// name configures one entity, so splitting columns and relationships across two blocks
        /// gives the same model. The relationship blocks refer back by name to properties declared
        /// above, such as SessionMeasID, so a rename must be made in both places.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Records the EF Core version that last wrote this snapshot; it is metadata only and
            // changes no table or column.
            modelBuilder.HasAnnotation("ProductVersion", "8.0.8");

            // A small table with one row per entity type, holding four int counters. None of its
            // columns is nullable, so a row whose counters were never set stores 0 in each, the
            // CLR default for int.
            modelBuilder.Entity("OceanSync.Core.Data.Entities.SyncManifest", b =>
                {
                    // The int key is not flagged as generated on add, so the caller must supply
                    // EntityType. Inserting a second row with the same value, for example two rows
                    // with EntityType 3, breaks the primary key and the save fails.
                    b.Property<int>("EntityType")
                        .HasColumnType("INTEGER");

                    // SharedIndex and SharedIndexV2 are separate NOT NULL columns. The model does
                    // not tie them together, so each is read and written on its own.
                    b.Property<int>("SharedIndex")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SharedIndexV2")
                        .HasColumnType("INTEGER");

                    // SyncedIndex and SyncedIndexV2 follow the same pattern as the shared pair
                    // above: plain required integers with no default declared in the model.
                    b.Property<int>("SyncedIndex")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SyncedIndexV2")
                        .HasColumnType("INTEGER");

                    // The key makes EntityType the only column in this table with a uniqueness
                    // guarantee.
                    b.HasKey("EntityType");

                    b.ToTable("SyncManifest");
                });

            // Cloud user details keyed by a string id. All other columns are nullable text except
            // IsTrusted, and no entity in this model declares a foreign key to this table.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.CloudUser", b =>
                {
                    // The key is flagged as generated on add, so EF Core treats a null CloudUserId
                    // on a new entity as a value to be produced during insert; a value set before
                    // saving is kept.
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

                    // The SQLite provider stores a bool as INTEGER, so true is 1 and false is 0.
                    // The column is NOT NULL because the CLR type is a non-nullable bool.
                    b.Property<bool>("IsTrusted")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudUserId");

                    b.ToTable("CloudUser");
                });

            // Dept is the first of twelve entities with a common shape: a Guid? CloudID primary
            // key, a required text Id in a separately named column, OwnerId in CloudOwnerID, the
            // bool flags Dirty and BlockSync, a Hash, a nullable RowVersion and a
            // DeletedState/DeletedDateTime pair. Most properties map to a column prefixed with the
            // table name, for example Name becomes DeptName. Raw SQL must therefore use the column
            // names, while LINQ uses the property names.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.Dept", b =>
                {
                    // The CLR type is Guid?, but a primary key column is created NOT NULL. On add,
                    // EF Core creates a new Guid if the value is still null and keeps one the
                    // caller has already set. The same configuration repeats for every entity
                    // keyed by CloudID.
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    // ControlNum keeps its short property name in code but is stored in
                    // DeptControlNum. Facility, Generator, Room, Tube and UserDefEquipment use the
                    // same property name with their own prefix, so each table's column name stays
                    // distinct.
                    b.Property<string>("ControlNum")
                        .HasColumnType("TEXT")
                        .HasColumnName("DeptControlNum");

                    // The declared column type is DATETIME and the CLR side is a nullable
                    // DateTime. This column and DeletedState below are independent: the model has
                    // no constraint that sets or clears them together.
                    b.Property<DateTime?>("DeletedDateTime")
                        .HasColumnType("DATETIME")
                        .HasColumnName("DeptDeletedDate");

                    // A nullable int with no allowed values listed in the model; the column
                    // accepts any integer or null.
                    b.Property<int?>("DeletedState")
                        .HasColumnType("INTEGER")
                        .HasColumnName("DeptDeletedState");

                    // Dirty and BlockSync are required booleans, so every saved row stores an
                    // explicit 0 or 1 in both.
                    b.Property<bool>("Dirty")
                        .HasColumnType("INTEGER");

                    // Required text stored in a column named FacilityID, the same name Facility
                    // uses for its Id column. No foreign key links Dept to Facility, so the
                    // database does not check that the value exists there. The NOT NULL column
                    // rejects a null when the row is saved.
                    b.Property<string>("FacilityId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("FacilityID");

                    // Four numbered free-text columns, all nullable. The same four-slot pattern
                    // recurs in Facility, Generator, Room, Tube and UserDefEquipment, each with
                    // its own prefix.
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

                    // Hash is nullable text with no column rename. It is stored as given; nothing
                    // in the model computes or checks it.
                    b.Property<string>("Hash")
                        .HasColumnType("TEXT");

                    // Id is required but is not the key. The model declares neither a key nor a
                    // unique index on DeptID, so the database allows two rows with the same Id as
                    // long as their CloudID values differ.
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

                    // OwnerId maps to CloudOwnerID here and in each of the other eleven tables of
                    // this shape. It is a nullable column holding a Guid as text.
                    b.Property<Guid?>("OwnerId")
                        .HasColumnType("TEXT")
                        .HasColumnName("CloudOwnerID");

                    // RowVersion is an ordinary nullable integer, not a concurrency token or row
                    // version. EF Core neither checks nor increments it on update, so any change
                    // to it must come from the code that saves the entity.
                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    // CloudID, not Id, is the key, so Find and change tracking identify a Dept by
                    // its Guid. Two tracked instances with the same CloudID conflict even if their
                    // Id values differ.
                    b.HasKey("CloudID");

                    b.ToTable("Dept");
                });

            // Facility follows the Dept shape and adds address and contact columns, each prefixed
            // with Facility. All of the added columns are nullable, and all are text except
            // RegistrationNum, which declares its own type.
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

                    // The property is Email, but the column is FacilityEmail. SessionMeas holds
                    // its own copy of a facility e-mail under the property FacilityEMail, and the
                    // model declares nothing that keeps the two in step.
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

                    // Facility's Id is stored in column FacilityID, the same column name Dept and
                    // SessionMeas use for their FacilityId property. Any matching between them is
                    // by value, since no foreign key is declared.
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

                    // NVARCHAR(64) is only a declared type. SQLite, whose type names this model
                    // uses, does not enforce the length, so a 70-character value is still stored
                    // in full.
                    b.Property<string>("RegistrationNum")
                        .HasColumnType("NVARCHAR(64)")
                        .HasColumnName("FacilityRegistrationNum");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("Facility");
                });

            // Generator adds equipment details to the common shape. Its required RoomId is the one
            // reference column outside that shape, and several measurement values are stored as
            // short text rather than numbers.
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

                    // Installation and manufacture dates are strings with a declared size of 20,
                    // not DateTime, so they sort and compare as text. For example, "9/1" sorts
                    // after "10/1" because '9' comes after '1'.
                    b.Property<string>("DateOfInstallation")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("GeneratorDateOfInstallation");

                    b.Property<string>("DateOfManufacture")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("GeneratorDateOfManufacture");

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

                    // IncludeInReports is a required bool here, while Tube's IncludeInReports is
                    // bool?. Code that copies a value from Tube must decide what a null becomes.
                    b.Property<bool>("IncludeInReports")
                        .HasColumnType("INTEGER")
                        .HasColumnName("GeneratorIncludeInReports");

                    b.Property<bool>("IsActive")
                        .HasColumnType("INTEGER")
                        .HasColumnName("GeneratorIsActive");

                    b.Property<string>("Manufacturer")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorManufacturer");

                    // Maximum kVp and mA are stored as text with a declared size of 20. Numeric
                    // comparisons in SQL need an explicit cast: compared as text, "150" is less
                    // than "40".
                    b.Property<string>("MaxkVp")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("GeneratorMaxkVp");

                    b.Property<string>("MaxmA")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("GeneratorMaxmA");

                    b.Property<string>("Model")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorModel");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorName");

                    b.Property<Guid?>("OwnerId")
                        .HasColumnType("TEXT")
                        .HasColumnName("CloudOwnerID");

                    b.Property<string>("RegistrationNum")
                        .HasColumnType("NVARCHAR(64)")
                        .HasColumnName("GeneratorRegistrationNum");

                    // RoomId is required text in column RoomID, the same column name Room uses for
                    // its Id. No foreign key is declared, so a value naming a room that does not
                    // exist is still accepted.
                    b.Property<string>("RoomId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("RoomID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SerialNum")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorSerialNum");

                    // Usepurpose keeps this exact spelling as the property name. The column is
                    // GeneratorUsepurpose, with a declared size of 100.
                    b.Property<string>("Usepurpose")
                        .HasColumnType("NVARCHAR(100)")
                        .HasColumnName("GeneratorUsepurpose");

                    b.Property<string>("WaveformType")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorWaveformType");

                    b.HasKey("CloudID");

                    b.ToTable("Generator");
                });

            // MeasFolder has the bookkeeping columns of the common shape but no free text or
            // control number. ParentFolderId is required plain text with no foreign key, so the
            // model enforces neither that a parent exists nor that a chain of parents ends.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.MeasFolder", b =>
                {
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    // The column names FolderDeletedDate and FolderDeletedState are also used by
                    // ReportTemplateFolder and SessionTemplateFolder. The tables are separate, so
                    // the names do not collide, but a query that joins two folder tables needs
                    // table qualifiers.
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

                    // Because this column is NOT NULL, a folder at the top level still needs some
                    // non-null value here. The model does not say which value marks a top-level
                    // folder.
                    b.Property<string>("ParentFolderId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("ParentFolderID");

                    // Unlike Generator's RoomId, this RoomId is optional, so a folder row can
                    // exist with no room.
                    b.Property<string>("RoomId")
                        .HasColumnType("TEXT")
                        .HasColumnName("RoomID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("MeasFolder");
                });

            // ReportTemplate stores a template body as a blob, with a version number, a default
            // flag and a name. It refers to its folder only through the text column FolderID.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.ReportTemplate", b =>
                {
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    // Data is a byte array stored in column ReportTemplateData with no declared
                    // size. Null is allowed, since byte[] is a reference type and IsRequired is
                    // not set.
                    b.Property<byte[]>("Data")
                        .HasColumnType("BLOB")
                        .HasColumnName("ReportTemplateData");

                    // DataVersion is a required int, unlike SessionMeas.DataVersion, which is
                    // nullable. A new template that never sets it stores 0.
                    b.Property<int>("DataVersion")
                        .HasColumnType("INTEGER");

                    // Default is a required bool in column ReportTemplateDefault. The model puts
                    // no uniqueness on it, so several templates can hold 1 at the same time.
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

                    // FolderId is optional text in column FolderID. No key or foreign key checks a
                    // non-null value against any folder table.
                    b.Property<string>("FolderId")
                        .HasColumnType("TEXT")
                        .HasColumnName("FolderID");

                    b.Property<string>("Hash")
                        .HasColumnType("TEXT");

                    b.Property<string>("Id")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("ReportTemplateID");

                    // LastModifiedDateTime uses its property name as the column name, unlike the
                    // prefixed DeletedDateTime column above. No value generation is configured, so
                    // EF Core does not set it on save.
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

            // ReportTemplateFolder has the same columns as MeasFolder, minus RoomId, in its own
            // table.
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

                    // As in MeasFolder, ParentFolderId is NOT NULL text with no foreign key.
                    b.Property<string>("ParentFolderId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("ParentFolderID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("ReportTemplateFolder");
                });

            // Room follows the common shape and adds two inspection columns. Its required
            // DepartmentId is stored under a column name that differs from the property name.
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

                    // DepartmentId is stored in column DeptID, the same column name Dept uses for
                    // its Id. SQL against this table must say DeptID, while LINQ says
                    // DepartmentId.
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

                    // InspectionIntervalMonths and NextInspectionDate are separate nullable
                    // columns, and the model does not derive one from the other. Changing the
                    // interval leaves the stored next date as it was until code updates it.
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

            // SessionMeas is the widest entity. Besides the common columns, it keeps its own text
            // copies of facility, department and room fields with their labels, inspector details,
            // signature flags, a data blob and a GIF blob, and it is the parent of
            // SessionMeasChild. Most of the copied columns use the property name as the column
            // name, unlike the prefixed renames in Dept or Room.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
                {
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    b.Property<string>("CloudShareComment")
                        .HasColumnType("TEXT");

                    // CloudShareDateTime is declared TEXT, while the deleted and modified dates in
                    // this table are declared DATETIME. All of them hold a nullable DateTime.
                    b.Property<DateTime?>("CloudShareDateTime")
                        .HasColumnType("TEXT");

                    b.Property<string>("CloudShareMessage")
                        .HasColumnType("TEXT");

                    b.Property<string>("ControlNum")
                        .HasColumnType("TEXT");

                    // Data has no explicit column name, so it is stored in a column named Data,
                    // unlike ReportTemplate's ReportTemplateData.
                    b.Property<byte[]>("Data")
                        .HasColumnType("BLOB");

                    // DataVersion is int? here, so a stored null is a separate state from 0.
                    b.Property<int?>("DataVersion")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletedDateTime")
                        .HasColumnType("DATETIME")
                        .HasColumnName("SessionMeasDeletedDate");

                    b.Property<int?>("DeletedState")
                        .HasColumnType("INTEGER")
                        .HasColumnName("SessionMeasDeletedState");

                    // The department, facility and room copies are independent columns with no
                    // link back to the Dept, Facility or Room tables. Editing a Dept row does not
                    // change the values held here.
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

                    // DeptId maps to column DeptID, and FacilityId and RoomId below map to
                    // FacilityID and RoomID, the same names as the Id columns of Dept, Facility
                    // and Room. All three are optional in this table.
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

                    // The explicit column name equals the property name, so removing the
                    // HasColumnName call would leave the schema unchanged.
                    b.Property<bool?>("ExpectedSignatureIsMissing")
                        .HasColumnType("INTEGER")
                        .HasColumnName("ExpectedSignatureIsMissing");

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

                    // The property is spelled FacilityEMail, with a capital M, and the column has
                    // the same spelling. Facility's own property is Email, stored in column
                    // FacilityEmail.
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

                    // FormerMeasScreenMode and FormerSimpleDoc are nullable, so a row that never
                    // received them reads back as null rather than 0 or false.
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

                    // The GIF screenshot is a nullable blob stored in the same row as Data.
                    // Loading a whole SessionMeas entity loads these bytes too, unless the query
                    // projects them out.
                    b.Property<byte[]>("GIFScreenshot")
                        .HasColumnType("BLOB");

                    b.Property<string>("GeneratorSummary")
                        .HasColumnType("TEXT");

                    b.Property<string>("Hash")
                        .HasColumnType("TEXT");

                    // Id is required and stored in column SessionMeasID. SessionMeasChild has a
                    // property with the same name, but, as the relationship block below sets up,
                    // it holds the parent's CloudID Guid, not this text Id.
                    b.Property<string>("Id")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("SessionMeasID");

                    b.Property<string>("Inspector")
                        .HasColumnType("TEXT");

                    b.Property<string>("InspectorCompany")
                        .HasColumnType("TEXT");

                    // The inspector company registration, licence and registration numbers, and
                    // ReportNum below, declare a size of 20. Their explicit column names equal
                    // their property names.
                    b.Property<string>("InspectorCompanyRegistrationNum")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("InspectorCompanyRegistrationNum");

                    b.Property<string>("InspectorEmail")
                        .HasColumnType("TEXT");

                    b.Property<string>("InspectorLicenseNum")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("InspectorLicenseNum");

                    b.Property<string>("InspectorRegistrationNum")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("InspectorRegistrationNum");

                    b.Property<DateTime?>("LastModifiedDateTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT")
                        .HasColumnName("SessionName");

                    b.Property<Guid?>("OwnerId")
                        .HasColumnType("TEXT")
                        .HasColumnName("CloudOwnerID");

                    b.Property<string>("ReportNum")
                        .HasColumnType("NVARCHAR(20)")
                        .HasColumnName("ReportNum");

                    // RequiredSignatureIsMissing, ExpectedSignatureIsMissing and Signed are bool?,
                    // so each has three stored states: null, 0 and 1. SignatureState is a nullable
                    // int with no values listed in the model.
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

                    b.Property<int?>("SignatureState")
                        .HasColumnType("INTEGER")
                        .HasColumnName("SignatureState");

                    b.Property<bool?>("Signed")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Title")
                        .HasColumnType("TEXT");

                    b.Property<string>("TubeSummary")
                        .HasColumnType("TEXT");

                    b.Property<string>("Version")
                        .HasColumnType("TEXT");

                    // Keyed by CloudID, which is also the principal key that SessionMeasChild rows
                    // reference through SessionMeasID.
                    b.HasKey("CloudID");

                    b.ToTable("SessionMeas");
                });

            // Unlike its parent, SessionMeasChild is keyed by its text Id, stored as
            // SessionMeasChildID. It has none of the bookkeeping columns of the common shape, such
            // as Dirty, Hash, OwnerId, RowVersion or the deleted pair.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeasChild", b =>
                {
                    // No value generation is set on this key, so the caller must assign Id before
                    // saving. A null key fails, and a repeated Id conflicts with the existing row.
                    b.Property<string>("Id")
                        .HasColumnType("TEXT")
                        .HasColumnName("SessionMeasChildID");

                    b.Property<string>("ControlNum")
                        .HasColumnType("TEXT");

                    b.Property<byte[]>("Data")
                        .HasColumnType("BLOB");

                    // DataVersion is required here, while the parent SessionMeas allows null.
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

                    // ListOrder is a nullable int with no default and no uniqueness per parent.
                    // Two children of the same SessionMeas can share an order value, or both have
                    // none.
                    b.Property<int?>("ListOrder")
                        .HasColumnType("INTEGER");

                    b.Property<string>("MeasName")
                        .HasColumnType("TEXT");

                    b.Property<int?>("MeasScreenMode")
                        .HasColumnType("INTEGER");

                    // The foreign key to SessionMeas is a non-nullable Guid, so every child must
                    // name a parent. Its value is the parent's CloudID, as set up in the
                    // relationship block below.
                    b.Property<Guid>("SessionMeasID")
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .HasColumnType("TEXT");

                    b.Property<string>("Version")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // An index on the foreign key column, which serves lookups of a parent's
                    // children and the cascade delete declared below.
                    b.HasIndex("SessionMeasID");

                    b.ToTable("SessionMeasChild");
                });

            // SessionTemplate shares much of SessionMeas's session content: free text with labels,
            // data and screenshot blobs, and cloud share fields. It has no facility, department,
            // room or inspector copies, adds editing and visibility flags, and is the parent of
            // SessionTemplateChild.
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

                    // DataVersion is a required int in this table, the opposite of SessionMeas,
                    // where it is nullable.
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

                    // HideDuringQuickCheckDialogs is bool? here and in SessionTemplateFolder. The
                    // model does not carry a folder's value over to the templates in it.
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

                    // Protected is a nullable int rather than a bool, so it can hold more than two
                    // states; the model lists none of them.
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

                    // Keyed by CloudID, the value each SessionTemplateChild stores in
                    // SessionTemplateId.
                    b.HasKey("CloudID");

                    b.ToTable("SessionTemplate");
                });

            // SessionTemplateChild has the same layout as SessionMeasChild: it is keyed by its
            // text Id in column SessionTemplateChildID, and has TemplateName in place of MeasName.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateChild", b =>
                {
                    // As with SessionMeasChild, the key has no value generation, so Id must be
                    // assigned before the row is added.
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

                    // A non-nullable Guid foreign key holding the parent SessionTemplate's
                    // CloudID. The casing is Id here and ID in SessionMeasChild's SessionMeasID,
                    // and code naming these properties by string must match each exactly.
                    b.Property<Guid>("SessionTemplateId")
                        .HasColumnType("TEXT");

                    b.Property<string>("TemplateName")
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .HasColumnType("TEXT");

                    b.Property<string>("Version")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // Indexes the foreign key for lookups by parent and for the cascade delete.
                    b.HasIndex("SessionTemplateId");

                    b.ToTable("SessionTemplateChild");
                });

            // SessionTemplateFolder repeats the MeasFolder columns without RoomId and adds
            // HideDuringQuickCheckDialogs.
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

                    // A required parent id with no foreign key, as in the other two folder tables.
                    b.Property<string>("ParentFolderId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("ParentFolderID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("SessionTemplateFolder");
                });

            // A SharedRow is identified by three values together: a row's text id, a table code
            // and a user e-mail. Share status, timestamps, a message and a comment are stored
            // alongside.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SharedRow", b =>
                {
                    b.Property<string>("SharedRowID")
                        .HasColumnType("TEXT");

                    // SharedRowTableCode is an int whose values the model does not define. Because
                    // it is part of the key, it keeps rows apart that have the same SharedRowID
                    // but different codes.
                    b.Property<int>("SharedRowTableCode")
                        .HasColumnType("INTEGER");

                    // This column is part of the key, so EF Core treats it as required and the
                    // column is NOT NULL, even though no IsRequired call appears.
                    b.Property<string>("SharedRowUserEMail")
                        .HasColumnType("TEXT");

                    // Required, but neither part of the key nor a foreign key to CloudUser. Two
                    // rows can therefore differ only in e-mail while naming the same cloud user
                    // id.
                    b.Property<string>("SharedRowCloudUserID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedRowComment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("SharedRowEntityDeleted")
                        .HasColumnType("INTEGER");

                    // Both timestamps in this table are DateTime? declared as TEXT.
                    b.Property<DateTime?>("SharedRowLastSyncDateTime")
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedRowMessage")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SharedRowShareDateTime")
                        .HasColumnType("TEXT");

                    // SharedRowShareStatus is a required int; a new row that never sets it stores
                    // 0.
                    b.Property<int>("SharedRowShareStatus")
                        .HasColumnType("INTEGER");

                    // The composite key order is SharedRowID, SharedRowTableCode,
                    // SharedRowUserEMail. For example, ("R1", 2, "U") and ("R1", 3, "U") can
                    // coexist, but adding ("R1", 2, "U") a second time fails. Find must be given
                    // all three values in this order.
                    b.HasKey("SharedRowID", "SharedRowTableCode", "SharedRowUserEMail");

                    b.ToTable("SharedRow");
                });

            // Tube follows the common shape and adds filtration values stored as REAL. Its
            // required GeneratorId uses column GeneratorID, the same name as Generator's Id
            // column, with no foreign key declared.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.Tube", b =>
                {
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    // A double? stored as REAL. SQLite's REAL is an 8-byte float, so the value
                    // round-trips as the same double.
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

                    // IncludeInReports and IsActive are bool? in Tube, unlike the non-nullable
                    // bools with the same names in Generator, and unlike IsActive in Dept,
                    // Facility and Room.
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

                    b.Property<string>("RegistrationNum")
                        .HasColumnType("NVARCHAR(64)")
                        .HasColumnName("TubeRegistrationNum");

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

            // UserDefEquipment follows the common shape, with its columns prefixed
            // UserDefEquipment. It sits under a required ParentId whose table the model does not
            // name.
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

                    // InclInReports is bool? and uses a shortened name, unlike IncludeInReports in
                    // Generator and Tube. Code mapping between them must use each name as it
                    // stands.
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

                    // Required text in column ParentID with no foreign key, so the database
                    // accepts any non-null value.
                    b.Property<string>("ParentId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("ParentID");

                    b.Property<string>("RegistrationNum")
                        .HasColumnType("NVARCHAR(64)")
                        .HasColumnName("UserDefEquipmentRegistrationNum");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SerialNum")
                        .HasColumnType("TEXT")
                        .HasColumnName("UserDefEquipmentSerialNum");

                    b.Property<string>("Type")
                        .HasColumnType("TEXT")
                        .HasColumnName("UserDefEquipmentType");

                    // Visibility is a nullable int with no values listed in the model.
                    b.Property<int?>("Visibility")
                        .HasColumnType("INTEGER")
                        .HasColumnName("UserDefEquipmentVisibility");

                    b.HasKey("CloudID");

                    b.ToTable("UserDefEquipment");
                });

            // This second block for SessionMeasChild adds only the relationship; EF Core merges it
            // with the column configuration above.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeasChild", b =>
                {
                    // Each child belongs to exactly one SessionMeas, reached through the
                    // SessionMeas navigation, and the parent reaches its children through
                    // SessionMeasChildren. With no principal key given, SessionMeasID refers to
                    // the parent's primary key, CloudID. IsRequired makes the foreign key
                    // mandatory. Cascade means deleting a SessionMeas also deletes its children,
                    // so for a parent with three children one delete removes four rows. EF Core
                    // applies this to tracked children, and the foreign key it creates in the
                    // schema carries ON DELETE CASCADE.
                    b.HasOne("OceanSync.Core.Data.MyBox.SessionMeas", "SessionMeas")
                        .WithMany("SessionMeasChildren")
                        .HasForeignKey("SessionMeasID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Declares the reference navigation on the child, so the relationship is
                    // reachable from the child object and not only through the bare foreign key
                    // value.
                    b.Navigation("SessionMeas");
                });

            // The same pattern for SessionTemplateChild and its parent, SessionTemplate.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateChild", b =>
                {
                    // A required, cascading relationship from SessionTemplateId to
                    // SessionTemplate's CloudID; deleting a SessionTemplate removes all of its
                    // SessionTemplateChild rows with it.
                    b.HasOne("OceanSync.Core.Data.MyBox.SessionTemplate", "SessionTemplate")
                        .WithMany("SessionTemplateChildren")
                        .HasForeignKey("SessionTemplateId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SessionTemplate");
                });

            // Registers the collection side on the parent, so SessionMeasChildren is a known
            // navigation when the model is rebuilt from this snapshot.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
                {
                    b.Navigation("SessionMeasChildren");
                });

            // The same collection registration for SessionTemplate's SessionTemplateChildren. This
            // completes the two one-to-many relationships the model declares.
            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplate", b =>
                {
                    b.Navigation("SessionTemplateChildren");
                });
#pragma warning restore 612, 618
        }
    }
}
