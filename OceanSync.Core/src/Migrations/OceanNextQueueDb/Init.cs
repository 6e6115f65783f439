/*
 * Creates the initial database schema with Entity Framework Core migrations: Up builds seventeen
 * tables and two indexes, and Down drops the same seventeen tables. Twelve of the tables are keyed
 * on a Guid CloudID and share one set of columns: a required string id of their own, CloudOwnerID,
 * the Dirty and BlockSync flags, Hash, RowVersion, and a deleted date and state pair. Links
 * between those tables are plain text columns with no foreign key. The only two declared foreign
 * keys run from SessionMeasChild and SessionTemplateChild to their parent tables, and both cascade
 * on delete. Because of those two keys, Up creates the parents before the children and Down drops
 * the children before the parents.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    /// <inheritdoc />
    public partial class Init : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CloudUser is keyed on its own string id rather than a Guid CloudID, and it has none
            // of the Dirty, BlockSync, Hash or RowVersion columns. Apart from the key, IsTrusted
            // is its only NOT NULL column. No default is declared for it, so any insert must
            // supply a value for IsTrusted.
            migrationBuilder.CreateTable(
                name: "CloudUser",
                columns: table => new
                {
                    CloudUserId = table.Column<string>(type: "TEXT", nullable: false),
                    CloudUserCompany = table.Column<string>(type: "TEXT", nullable: true),
                    CloudUserEmail = table.Column<string>(type: "TEXT", nullable: true),
                    CloudUserFirstName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudUserLastName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudUserPhone = table.Column<string>(type: "TEXT", nullable: true),
                    IsTrusted = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the text id alone. Two users can never share an id, but
                    // CloudUserEmail has no unique constraint, so one email address can appear
                    // under several ids.
                    table.PrimaryKey("PK_CloudUser", x => x.CloudUserId);
                });

            // Dept is the first of the CloudID-keyed tables. DeptID is required but is not the key
            // and has no unique index, so the database does not keep DeptID values unique.
            // FacilityID is required text with no foreign key. The database therefore does not
            // check that it matches a Facility row, and deleting a Facility row leaves its Dept
            // rows in place.
            migrationBuilder.CreateTable(
                name: "Dept",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    DeptControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    DeptDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    DeptDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    FacilityID = table.Column<string>(type: "TEXT", nullable: false),
                    DeptFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    DeptID = table.Column<string>(type: "TEXT", nullable: false),
                    DeptIsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    DeptName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone. A second row with the same DeptID, for example
                    // "D1", is accepted as long as its CloudID differs. Code that looks
                    // departments up by DeptID has to handle more than one match.
                    table.PrimaryKey("PK_Dept", x => x.CloudID);
                });

            // Facility has no parent column. Only five columns are required: CloudID, FacilityID,
            // BlockSync, Dirty and FacilityIsActive. Every address and contact column is nullable,
            // so a facility row can be stored with a name and nothing else.
            migrationBuilder.CreateTable(
                name: "Facility",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    FacilityAddress1 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityAddress2 = table.Column<string>(type: "TEXT", nullable: true),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    FacilityCity = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityContactPerson = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityCountry = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    FacilityDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    FacilityEmail = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFax = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityID = table.Column<string>(type: "TEXT", nullable: false),
                    FacilityIsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    FacilityMobilePhone = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    FacilityPhone = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityPostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityProvince = table.Column<string>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // As with Dept, only CloudID is unique here, and FacilityID values may repeat.
                    table.PrimaryKey("PK_Facility", x => x.CloudID);
                });

            // Generator points at its room through the required text column RoomID, which has no
            // foreign key, so a generator can name a room that does not exist.
            // GeneratorIncludeInReports and GeneratorIsActive are required here. The matching Tube
            // columns are nullable, so code shared between the two tables has to allow a null on
            // the tube side.
            migrationBuilder.CreateTable(
                name: "Generator",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    GeneratorControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    GeneratorDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    GeneratorFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorID = table.Column<string>(type: "TEXT", nullable: false),
                    GeneratorIncludeInReports = table.Column<bool>(type: "INTEGER", nullable: false),
                    GeneratorIsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    GeneratorManufacturer = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorModel = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RoomID = table.Column<string>(type: "TEXT", nullable: false),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    GeneratorSerialNum = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorWaveformType = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone. GeneratorID is not unique at the database level,
                    // yet Tube rows refer to generators by that string.
                    table.PrimaryKey("PK_Generator", x => x.CloudID);
                });

            // MeasFolder builds a tree through ParentFolderID, which is required and has no
            // foreign key. The database therefore does not prevent a parent that does not exist or
            // a chain of folders that loops back on itself. Even a top-level folder must store
            // some non-null parent value. RoomID is nullable, so a folder does not have to belong
            // to a room.
            migrationBuilder.CreateTable(
                name: "MeasFolder",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    FolderDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    FolderDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    FolderID = table.Column<string>(type: "TEXT", nullable: false),
                    FolderName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    ParentFolderID = table.Column<string>(type: "TEXT", nullable: false),
                    RoomID = table.Column<string>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone. FolderID, which ParentFolderID and other tables'
                    // FolderID columns hold, is not constrained to be unique.
                    table.PrimaryKey("PK_MeasFolder", x => x.CloudID);
                });

            // ReportTemplate stores its content as a BLOB in ReportTemplateData, alongside a
            // required DataVersion integer. ReportTemplateDefault is a required bool, but no
            // constraint limits how many rows may have it set to true. FolderID is nullable text
            // with no foreign key to ReportTemplateFolder.
            migrationBuilder.CreateTable(
                name: "ReportTemplate",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    ReportTemplateData = table.Column<byte[]>(type: "BLOB", nullable: true),
                    DataVersion = table.Column<int>(type: "INTEGER", nullable: false),
                    ReportTemplateDefault = table.Column<bool>(type: "INTEGER", nullable: false),
                    ReportTemplateDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    ReportTemplateDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    FolderID = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    ReportTemplateID = table.Column<string>(type: "TEXT", nullable: false),
                    LastModifiedDateTime = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    ReportTemplateName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone, so ReportTemplateID may repeat across rows.
                    table.PrimaryKey("PK_ReportTemplate", x => x.CloudID);
                });

            // ReportTemplateFolder has the same folder shape as MeasFolder without the RoomID
            // column. Its ParentFolderID is again required and unchecked, so the same rules about
            // top-level folders and dangling parents apply.
            migrationBuilder.CreateTable(
                name: "ReportTemplateFolder",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    FolderDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    FolderDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    FolderID = table.Column<string>(type: "TEXT", nullable: false),
                    FolderName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    ParentFolderID = table.Column<string>(type: "TEXT", nullable: false),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone.
                    table.PrimaryKey("PK_ReportTemplateFolder", x => x.CloudID);
                });

            // Room points at its department through DeptID, which is required text with no foreign
            // key. RoomInspectionIntervalMonths and RoomNextInspectionDate are separate nullable
            // columns. The schema does not derive one from the other, so code that changes the
            // interval must update the next date itself if the two are meant to agree.
            migrationBuilder.CreateTable(
                name: "Room",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    RoomControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    RoomDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    RoomDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    DeptID = table.Column<string>(type: "TEXT", nullable: false),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    RoomFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    RoomID = table.Column<string>(type: "TEXT", nullable: false),
                    RoomInspectionIntervalMonths = table.Column<int>(type: "INTEGER", nullable: true),
                    RoomIsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    RoomName = table.Column<string>(type: "TEXT", nullable: true),
                    RoomNextInspectionDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone. RoomID is not unique at the database level, yet
                    // Generator and MeasFolder rows refer to rooms by that string.
                    table.PrimaryKey("PK_Room", x => x.CloudID);
                });

            // SessionMeas is a wide row holding the measurement data BLOB, a GIF screenshot BLOB,
            // and its own copies of facility, department and room fields. Each free-text copy has
            // a matching Label column. These copies are not linked to the Facility, Dept or Room
            // tables, so editing those tables does not change existing session rows. Apart from
            // the shared sync columns, only SessionMeasID is required. DataVersion is nullable
            // here, unlike in ReportTemplate, SessionTemplate and both child tables.
            migrationBuilder.CreateTable(
                name: "SessionMeas",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    CloudShareDateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CloudShareMessage = table.Column<string>(type: "TEXT", nullable: true),
                    CloudShareTitle = table.Column<string>(type: "TEXT", nullable: true),
                    ControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: true),
                    DataVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    SessionMeasDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    SessionMeasDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    DeptControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    DeptFreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    DeptID = table.Column<string>(type: "TEXT", nullable: true),
                    DeptName = table.Column<string>(type: "TEXT", nullable: true),
                    Descr = table.Column<string>(type: "TEXT", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    DisplayDocType = table.Column<int>(type: "INTEGER", nullable: true),
                    FacilityAddress1 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityAddress2 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityCity = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityContactPerson = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityCountry = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityEMail = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFax = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityFreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityID = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityMobilePhone = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityName = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityPhone = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityPostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    FacilityProvince = table.Column<string>(type: "TEXT", nullable: true),
                    FolderID = table.Column<string>(type: "TEXT", nullable: true),
                    FormerMeasScreenMode = table.Column<int>(type: "INTEGER", nullable: true),
                    FormerSimpleDoc = table.Column<bool>(type: "INTEGER", nullable: true),
                    FreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    GIFScreenshot = table.Column<byte[]>(type: "BLOB", nullable: true),
                    GeneratorSummary = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    SessionMeasID = table.Column<string>(type: "TEXT", nullable: false),
                    Inspector = table.Column<string>(type: "TEXT", nullable: true),
                    InspectorCompany = table.Column<string>(type: "TEXT", nullable: true),
                    InspectorEmail = table.Column<string>(type: "TEXT", nullable: true),
                    LastModifiedDateTime = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    SessionName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RequiredSignatureIsMissing = table.Column<bool>(type: "INTEGER", nullable: true),
                    RoomControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    RoomFreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    RoomID = table.Column<string>(type: "TEXT", nullable: true),
                    RoomName = table.Column<string>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    Signed = table.Column<bool>(type: "INTEGER", nullable: true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    TubeSummary = table.Column<string>(type: "TEXT", nullable: true),
                    Version = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID. This Guid, not the string SessionMeasID, is the column
                    // that SessionMeasChild's foreign key targets, which is why this table must
                    // exist before that child table is created.
                    table.PrimaryKey("PK_SessionMeas", x => x.CloudID);
                });

            // SessionTemplate has the same core as SessionMeas but none of the copied facility,
            // department or room columns. It adds Protected as a nullable integer and
            // TemplateEditingDisabled and HideDuringQuickCheckDialogs as nullable bools.
            // DataVersion is required here, so any insert must supply it.
            migrationBuilder.CreateTable(
                name: "SessionTemplate",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    CloudShareDateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CloudShareMessage = table.Column<string>(type: "TEXT", nullable: true),
                    CloudShareTitle = table.Column<string>(type: "TEXT", nullable: true),
                    ControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: true),
                    DataVersion = table.Column<int>(type: "INTEGER", nullable: false),
                    SessionTemplateDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    SessionTemplateDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Descr = table.Column<string>(type: "TEXT", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    FolderID = table.Column<string>(type: "TEXT", nullable: true),
                    FormerMeasScreenMode = table.Column<int>(type: "INTEGER", nullable: true),
                    FormerSimpleDoc = table.Column<bool>(type: "INTEGER", nullable: true),
                    FreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    GIFScreenshot = table.Column<byte[]>(type: "BLOB", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    HideDuringQuickCheckDialogs = table.Column<bool>(type: "INTEGER", nullable: true),
                    SessionTemplateID = table.Column<string>(type: "TEXT", nullable: false),
                    LastModifiedDateTime = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    SessionTemplateName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    Protected = table.Column<int>(type: "INTEGER", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    TemplateEditingDisabled = table.Column<bool>(type: "INTEGER", nullable: true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Version = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID, the principal column of SessionTemplateChild's foreign
                    // key. The table is therefore created before that child table and dropped
                    // after it.
                    table.PrimaryKey("PK_SessionTemplate", x => x.CloudID);
                });

            // SessionTemplateFolder has the ReportTemplateFolder shape plus a nullable
            // HideDuringQuickCheckDialogs flag, the same flag SessionTemplate carries.
            // ParentFolderID is required and unchecked here too.
            migrationBuilder.CreateTable(
                name: "SessionTemplateFolder",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    FolderDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    FolderDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    HideDuringQuickCheckDialogs = table.Column<bool>(type: "INTEGER", nullable: true),
                    FolderID = table.Column<string>(type: "TEXT", nullable: false),
                    FolderName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    ParentFolderID = table.Column<string>(type: "TEXT", nullable: false),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone, so FolderID values may repeat.
                    table.PrimaryKey("PK_SessionTemplateFolder", x => x.CloudID);
                });

            // SharedRow has no CloudID. Each row ties a shared item, identified by SharedRowID and
            // the integer SharedRowTableCode, to a recipient email. SharedRowCloudUserID is
            // required but has no foreign key to CloudUser. SharedRowShareStatus and
            // SharedRowEntityDeleted are required, so every insert must state a status and a
            // deleted flag.
            migrationBuilder.CreateTable(
                name: "SharedRow",
                columns: table => new
                {
                    SharedRowID = table.Column<string>(type: "TEXT", nullable: false),
                    SharedRowTableCode = table.Column<int>(type: "INTEGER", nullable: false),
                    SharedRowUserEMail = table.Column<string>(type: "TEXT", nullable: false),
                    SharedRowCloudUserID = table.Column<string>(type: "TEXT", nullable: false),
                    SharedRowComment = table.Column<string>(type: "TEXT", nullable: true),
                    SharedRowEntityDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    SharedRowLastSyncDateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    SharedRowMessage = table.Column<string>(type: "TEXT", nullable: true),
                    SharedRowShareDateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    SharedRowShareStatus = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows one row per item, table code and email. For
                    // example, ("A", 1, x) and ("A", 2, x) are two distinct rows, sharing "A" with
                    // both x and y gives two rows, and inserting ("A", 1, x) a second time is
                    // rejected. Updating a share therefore means finding the existing row rather
                    // than adding a new one.
                    table.PrimaryKey("PK_SharedRow", x => new { x.SharedRowID, x.SharedRowTableCode, x.SharedRowUserEMail });
                });

            // SyncManifest holds one small record per entity type: two required integers,
            // SharedIndex and SyncedIndex. It has none of the Dirty, BlockSync or Hash columns, so
            // its rows are not tracked the way entity rows are.
            migrationBuilder.CreateTable(
                name: "SyncManifest",
                columns: table => new
                {
                    EntityType = table.Column<int>(type: "INTEGER", nullable: false),
                    SharedIndex = table.Column<int>(type: "INTEGER", nullable: false),
                    SyncedIndex = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Because EntityType alone is the key, there is at most one row per type.
                    // Adding a second row for the same type fails, so progress must be written by
                    // updating the existing row.
                    table.PrimaryKey("PK_SyncManifest", x => x.EntityType);
                });

            // Tube points at its generator through GeneratorID, which is required text with no
            // foreign key. TubeComprPaddleEquivThickMMAl and TubeTotalInherentFiltration are
            // nullable REAL columns mapped to double. TubeIsActive and TubeIncludeInReports are
            // nullable here, unlike the matching Generator columns.
            migrationBuilder.CreateTable(
                name: "Tube",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    TubeComprPaddleEquivThickMMAl = table.Column<double>(type: "REAL", nullable: true),
                    TubeControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    TubeDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    TubeDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    TubeFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    TubeFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    TubeFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    TubeFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    GeneratorID = table.Column<string>(type: "TEXT", nullable: false),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    TubeID = table.Column<string>(type: "TEXT", nullable: false),
                    TubeIncludeInReports = table.Column<bool>(type: "INTEGER", nullable: true),
                    TubeInsertType = table.Column<string>(type: "TEXT", nullable: true),
                    TubeIsActive = table.Column<bool>(type: "INTEGER", nullable: true),
                    TubeManufacturer = table.Column<string>(type: "TEXT", nullable: true),
                    TubeName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    TubeSerialNum = table.Column<string>(type: "TEXT", nullable: true),
                    TubeTotalInherentFiltration = table.Column<double>(type: "REAL", nullable: true),
                    TubeUsage = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone, so TubeID may repeat.
                    table.PrimaryKey("PK_Tube", x => x.CloudID);
                });

            // UserDefEquipment has a required ParentID with no foreign key and no column naming
            // the parent's table, so the schema alone does not say which table ParentID refers to.
            // UserDefEquipmentInclInReports and UserDefEquipmentIsActive are nullable bools, and
            // UserDefEquipmentVisibility is a nullable integer.
            migrationBuilder.CreateTable(
                name: "UserDefEquipment",
                columns: table => new
                {
                    CloudID = table.Column<Guid>(type: "TEXT", nullable: false),
                    BlockSync = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserDefEquipmentControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentDeletedDate = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    UserDefEquipmentDeletedState = table.Column<int>(type: "INTEGER", nullable: true),
                    Dirty = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserDefEquipmentFreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentFreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentFreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentFreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentID = table.Column<string>(type: "TEXT", nullable: false),
                    UserDefEquipmentInclInReports = table.Column<bool>(type: "INTEGER", nullable: true),
                    UserDefEquipmentIsActive = table.Column<bool>(type: "INTEGER", nullable: true),
                    UserDefEquipmentManufacturer = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentModel = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentName = table.Column<string>(type: "TEXT", nullable: true),
                    CloudOwnerID = table.Column<Guid>(type: "TEXT", nullable: true),
                    ParentID = table.Column<string>(type: "TEXT", nullable: false),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: true),
                    UserDefEquipmentSerialNum = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentType = table.Column<string>(type: "TEXT", nullable: true),
                    UserDefEquipmentVisibility = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // The key is CloudID alone, so UserDefEquipmentID may repeat.
                    table.PrimaryKey("PK_UserDefEquipment", x => x.CloudID);
                });

            // SessionMeasChild has no CloudID, Dirty, BlockSync, Hash or RowVersion column and is
            // keyed on its own string id. Its SessionMeasID column is a Guid, unlike the string
            // SessionMeasID column in the parent, because it holds the parent's CloudID.
            // DataVersion is required here even though it is nullable in SessionMeas.
            migrationBuilder.CreateTable(
                name: "SessionMeasChild",
                columns: table => new
                {
                    SessionMeasChildID = table.Column<string>(type: "TEXT", nullable: false),
                    ControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: true),
                    DataVersion = table.Column<int>(type: "INTEGER", nullable: false),
                    Descr = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    LastModifiedDateTime = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    ListOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    MeasName = table.Column<string>(type: "TEXT", nullable: true),
                    MeasScreenMode = table.Column<int>(type: "INTEGER", nullable: true),
                    SessionMeasID = table.Column<Guid>(type: "TEXT", nullable: false),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Version = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The child id must be unique across the whole table, not just within one
                    // session. Two sessions therefore cannot give their children the same
                    // SessionMeasChildID.
                    table.PrimaryKey("PK_SessionMeasChild", x => x.SessionMeasChildID);
                    // The cascade means deleting a SessionMeas row also deletes every child whose
                    // SessionMeasID equals that row's CloudID. Where the database enforces foreign
                    // keys, inserting a child whose SessionMeasID matches no session CloudID is
                    // rejected, so the parent row must be written first.
                    table.ForeignKey(
                        name: "FK_SessionMeasChild_SessionMeas_SessionMeasID",
                        column: x => x.SessionMeasID,
                        principalTable: "SessionMeas",
                        principalColumn: "CloudID",
                        onDelete: ReferentialAction.Cascade);
                });

            // SessionTemplateChild has the SessionMeasChild shape, with TemplateName in place of
            // MeasName. Its parent column is spelled SessionTemplateId with a lower-case d, and
            // raw SQL against this table must use that exact spelling.
            migrationBuilder.CreateTable(
                name: "SessionTemplateChild",
                columns: table => new
                {
                    SessionTemplateChildID = table.Column<string>(type: "TEXT", nullable: false),
                    ControlNum = table.Column<string>(type: "TEXT", nullable: true),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: true),
                    DataVersion = table.Column<int>(type: "INTEGER", nullable: false),
                    Descr = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText1Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText2Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText3Label = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4 = table.Column<string>(type: "TEXT", nullable: true),
                    FreeText4Label = table.Column<string>(type: "TEXT", nullable: true),
                    LastModifiedDateTime = table.Column<DateTime>(type: "DATETIME", nullable: true),
                    ListOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    MeasScreenMode = table.Column<int>(type: "INTEGER", nullable: true),
                    SessionTemplateId = table.Column<Guid>(type: "TEXT", nullable: false),
                    TemplateName = table.Column<string>(type: "TEXT", nullable: true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Version = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // As with SessionMeasChild, the string child id is unique across the whole
                    // table rather than per template.
                    table.PrimaryKey("PK_SessionTemplateChild", x => x.SessionTemplateChildID);
                    // Deleting a SessionTemplate row cascades to every child whose
                    // SessionTemplateId equals that row's CloudID. A child must reference an
                    // existing template CloudID, so templates have to be inserted before their
                    // children.
                    table.ForeignKey(
                        name: "FK_SessionTemplateChild_SessionTemplate_SessionTemplateId",
                        column: x => x.SessionTemplateId,
                        principalTable: "SessionTemplate",
                        principalColumn: "CloudID",
                        onDelete: ReferentialAction.Cascade);
                });

            // A non-unique index on the foreign key column speeds up loading a session's children
            // and finding the rows a cascade delete must remove. Because it is non-unique, many
            // children may share one value, for example three rows with the same SessionMeasID.
            migrationBuilder.CreateIndex(
                name: "IX_SessionMeasChild_SessionMeasID",
                table: "SessionMeasChild",
                column: "SessionMeasID");

            // This index serves the same purpose for template children. Both indexes belong to the
            // child tables, so dropping those tables removes the indexes and Down needs no
            // separate DropIndex call.
            migrationBuilder.CreateIndex(
                name: "IX_SessionTemplateChild_SessionTemplateId",
                table: "SessionTemplateChild",
                column: "SessionTemplateId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes every table Up created and discards all of their rows; nothing is
            // copied out first. The tables without foreign keys can go in any order.
            migrationBuilder.DropTable(
                name: "CloudUser");

            migrationBuilder.DropTable(
                name: "Dept");

            // Dropping Facility has no effect on Dept rows by constraint, because the two tables
            // are linked only by a text column.
            migrationBuilder.DropTable(
                name: "Facility");

            migrationBuilder.DropTable(
                name: "Generator");

            migrationBuilder.DropTable(
                name: "MeasFolder");

            migrationBuilder.DropTable(
                name: "ReportTemplate");

            migrationBuilder.DropTable(
                name: "ReportTemplateFolder");

            // Room, like the other CloudID tables, is referenced only through plain text columns,
            // so its position in this sequence is free.
            migrationBuilder.DropTable(
                name: "Room");

            // SessionMeasChild is dropped before SessionMeas. Its foreign key references
            // SessionMeas, so removing the parent first would leave a constraint pointing at a
            // missing table.
            migrationBuilder.DropTable(
                name: "SessionMeasChild");

            // SessionTemplateChild goes next, for the same reason, before SessionTemplate.
            migrationBuilder.DropTable(
                name: "SessionTemplateChild");

            migrationBuilder.DropTable(
                name: "SessionTemplateFolder");

            // SharedRow has no declared link to CloudUser, so dropping it earlier or later than
            // CloudUser makes no difference.
            migrationBuilder.DropTable(
                name: "SharedRow");

            // Dropping SyncManifest also loses the stored SharedIndex and SyncedIndex values for
            // every entity type.
            migrationBuilder.DropTable(
                name: "SyncManifest");

            migrationBuilder.DropTable(
                name: "Tube");

            migrationBuilder.DropTable(
                name: "UserDefEquipment");

            // SessionMeas is dropped only after SessionMeasChild, its sole dependent table, is
            // gone.
            migrationBuilder.DropTable(
                name: "SessionMeas");

            // SessionTemplate is dropped last, after SessionTemplateChild, so no foreign key
            // refers to it at the time it is removed.
            migrationBuilder.DropTable(
                name: "SessionTemplate");
        }
    }
}
