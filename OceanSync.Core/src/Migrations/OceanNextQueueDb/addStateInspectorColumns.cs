/*
 * Extends the schema for this migration step by adding twelve columns across six tables in Up and
 * dropping exactly those twelve in Down. The two methods must stay paired: any column added in Up
 * needs a matching DropColumn in Down, or rolling back leaves the schema out of step with the
 * model. All string columns are nullable, so existing rows simply read as NULL. The two integer
 * columns are NOT NULL and get a default so the change can be applied to tables that already hold
 * rows.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    /// <inheritdoc />
    public partial class addStateInspectorColumns : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The registration-number columns on UserDefEquipment, Tube, Generator and Facility
            // all use the same NVARCHAR(64) width, so they stay consistent if they are compared or
            // copied between tables.
            migrationBuilder.AddColumn<string>(
                name: "UserDefEquipmentRegistrationNum",
                table: "UserDefEquipment",
                type: "NVARCHAR(64)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TubeRegistrationNum",
                table: "Tube",
                type: "NVARCHAR(64)",
                nullable: true);

            // Because this column is NOT NULL, adding it to a populated table needs a default.
            // Every existing SyncManifest row starts at 0.
            migrationBuilder.AddColumn<int>(
                name: "SharedIndexV2",
                table: "SyncManifest",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "SyncedIndexV2",
                table: "SyncManifest",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // ReportNum is capped at 20 characters. A longer value will not fit the column, so
            // callers must keep report numbers within that length.
            migrationBuilder.AddColumn<string>(
                name: "ReportNum",
                table: "SessionMeas",
                type: "NVARCHAR(20)",
                nullable: true);

            // Both Generator date columns are stored as NVARCHAR(20) text, not as a date type. The
            // database will not check date formats or order them as dates.
            migrationBuilder.AddColumn<string>(
                name: "GeneratorDateOfInstallation",
                table: "Generator",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GeneratorDateOfManufacture",
                table: "Generator",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GeneratorMaxkVp",
                table: "Generator",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GeneratorMaxmA",
                table: "Generator",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GeneratorRegistrationNum",
                table: "Generator",
                type: "NVARCHAR(64)",
                nullable: true);

            // This column is wider (100 characters) than the other Generator columns, which allow
            // 20 or 64.
            migrationBuilder.AddColumn<string>(
                name: "GeneratorUsepurpose",
                table: "Generator",
                type: "NVARCHAR(100)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "FacilityRegistrationNum",
                table: "Facility",
                type: "NVARCHAR(64)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes these columns together with any values written after Up ran,
            // and those values cannot be recovered by running Up again.
            migrationBuilder.DropColumn(
                name: "UserDefEquipmentRegistrationNum",
                table: "UserDefEquipment");

            migrationBuilder.DropColumn(
                name: "TubeRegistrationNum",
                table: "Tube");

            // When Up is reapplied, both SyncManifest index columns come back as 0 on every row,
            // not at their earlier values.
            migrationBuilder.DropColumn(
                name: "SharedIndexV2",
                table: "SyncManifest");

            migrationBuilder.DropColumn(
                name: "SyncedIndexV2",
                table: "SyncManifest");

            migrationBuilder.DropColumn(
                name: "ReportNum",
                table: "SessionMeas");

            migrationBuilder.DropColumn(
                name: "GeneratorDateOfInstallation",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "GeneratorDateOfManufacture",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "GeneratorMaxkVp",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "GeneratorMaxmA",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "GeneratorRegistrationNum",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "GeneratorUsepurpose",
                table: "Generator");

            migrationBuilder.DropColumn(
                name: "FacilityRegistrationNum",
                table: "Facility");
        }
    }
}
