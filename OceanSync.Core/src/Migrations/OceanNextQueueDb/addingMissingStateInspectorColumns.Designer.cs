using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using OceanSync.Core.Data;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    [DbContext(typeof(OceanNextQueueDbContext))]
    [Migration("20250324142904_addingMissingStateInspectorColumns")]
    partial class addingMissingStateInspectorColumns
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.8");

            modelBuilder.Entity("OceanSync.Core.Data.Entities.SyncManifest", b =>
                {
                    b.Property<int>("EntityType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SharedIndex")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SharedIndexV2")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SyncedIndex")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SyncedIndexV2")
                        .HasColumnType("INTEGER");

                    b.HasKey("EntityType");

                    b.ToTable("SyncManifest", (string)null);
                });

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

                    b.ToTable("CloudUser", (string)null);
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.Dept", b =>
                {
                    b.Property<Guid?>("CloudID")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT");

                    b.Property<bool>("BlockSync")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ControlNum")
                        .HasColumnType("TEXT")
                        .HasColumnName("DeptControlNum");

                    b.Property<DateTime?>("DeletedDateTime")
                        .HasColumnType("DATETIME")
                        .HasColumnName("DeptDeletedDate");

                    b.Property<int?>("DeletedState")
                        .HasColumnType("INTEGER")
                        .HasColumnName("DeptDeletedState");

                    b.Property<bool>("Dirty")
                        .HasColumnType("INTEGER");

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

                    b.Property<Guid?>("OwnerId")
                        .HasColumnType("TEXT")
                        .HasColumnName("CloudOwnerID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("Dept", (string)null);
                });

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

                    b.Property<string>("RegistrationNum")
                        .HasColumnType("NVARCHAR(64)")
                        .HasColumnName("FacilityRegistrationNum");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("Facility", (string)null);
                });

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

                    b.Property<bool>("IncludeInReports")
                        .HasColumnType("INTEGER")
                        .HasColumnName("GeneratorIncludeInReports");

                    b.Property<bool>("IsActive")
                        .HasColumnType("INTEGER")
                        .HasColumnName("GeneratorIsActive");

                    b.Property<string>("Manufacturer")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorManufacturer");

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

                    b.Property<string>("RoomId")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("RoomID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SerialNum")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorSerialNum");

                    b.Property<string>("Usepurpose")
                        .HasColumnType("NVARCHAR(100)")
                        .HasColumnName("GeneratorUsepurpose");

                    b.Property<string>("WaveformType")
                        .HasColumnType("TEXT")
                        .HasColumnName("GeneratorWaveformType");

                    b.HasKey("CloudID");

                    b.ToTable("Generator", (string)null);
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.MeasFolder", b =>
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

                    b.Property<string>("RoomId")
                        .HasColumnType("TEXT")
                        .HasColumnName("RoomID");

                    b.Property<int?>("RowVersion")
                        .HasColumnType("INTEGER");

                    b.HasKey("CloudID");

                    b.ToTable("MeasFolder", (string)null);
                });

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

                    b.ToTable("ReportTemplate", (string)null);
                });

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

                    b.ToTable("ReportTemplateFolder", (string)null);
                });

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

                    b.ToTable("Room", (string)null);
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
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

                    b.Property<string>("Id")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasColumnName("SessionMeasID");

                    b.Property<string>("Inspector")
                        .HasColumnType("TEXT");

                    b.Property<string>("InspectorCompany")
                        .HasColumnType("TEXT");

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

                    b.HasKey("CloudID");

                    b.ToTable("SessionMeas", (string)null);
                });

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

                    b.HasIndex("SessionMeasID");

                    b.ToTable("SessionMeasChild", (string)null);
                });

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

                    b.ToTable("SessionTemplate", (string)null);
                });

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

                    b.HasIndex("SessionTemplateId");

                    b.ToTable("SessionTemplateChild", (string)null);
                });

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

                    b.ToTable("SessionTemplateFolder", (string)null);
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SharedRow", b =>
                {
                    b.Property<string>("SharedRowID")
                        .HasColumnType("TEXT");

                    b.Property<int>("SharedRowTableCode")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SharedRowUserEMail")
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedRowCloudUserID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedRowComment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("SharedRowEntityDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("SharedRowLastSyncDateTime")
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedRowMessage")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SharedRowShareDateTime")
                        .HasColumnType("TEXT");

                    b.Property<int>("SharedRowShareStatus")
                        .HasColumnType("INTEGER");

                    b.HasKey("SharedRowID", "SharedRowTableCode", "SharedRowUserEMail");

                    b.ToTable("SharedRow", (string)null);
                });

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

                    b.ToTable("Tube", (string)null);
                });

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

                    b.Property<int?>("Visibility")
                        .HasColumnType("INTEGER")
                        .HasColumnName("UserDefEquipmentVisibility");

                    b.HasKey("CloudID");

                    b.ToTable("UserDefEquipment", (string)null);
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeasChild", b =>
                {
                    b.HasOne("OceanSync.Core.Data.MyBox.SessionMeas", "SessionMeas")
                        .WithMany("SessionMeasChildren")
                        .HasForeignKey("SessionMeasID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SessionMeas");
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplateChild", b =>
                {
                    b.HasOne("OceanSync.Core.Data.MyBox.SessionTemplate", "SessionTemplate")
                        .WithMany("SessionTemplateChildren")
                        .HasForeignKey("SessionTemplateId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SessionTemplate");
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionMeas", b =>
                {
                    b.Navigation("SessionMeasChildren");
                });

            modelBuilder.Entity("OceanSync.Core.Data.MyBox.SessionTemplate", b =>
                {
                    b.Navigation("SessionTemplateChildren");
                });
#pragma warning restore 612, 618
        }
    }
}
