/*
 * Adds five nullable columns to the SessionMeas table and removes them again on rollback. Up adds
 * one boolean flag stored as INTEGER, three NVARCHAR(20) text columns and one integer state
 * column. Down drops the same five by name. The Designer partial half is tied to this class
 * through the Migration attribute and holds the model snapshot, whose SessionMeas entry lists
 * these columns with the same types.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    /// <inheritdoc />
    public partial class addingMissingStateInspectorColumns : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows already in the table get false (stored as 0) instead of null, because of the
            // default value.
            migrationBuilder.AddColumn<bool>(
                name: "ExpectedSignatureIsMissing",
                table: "SessionMeas",
                type: "INTEGER",
                nullable: true,
                defaultValue: false);

            // There is no default here, so existing rows hold null for this column and the next
            // two.
            migrationBuilder.AddColumn<string>(
                name: "InspectorCompanyRegistrationNum",
                table: "SessionMeas",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InspectorLicenseNum",
                table: "SessionMeas",
                type: "NVARCHAR(20)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InspectorRegistrationNum",
                table: "SessionMeas",
                type: "NVARCHAR(20)",
                nullable: true);

            // This follows the same pattern as the flag above: existing rows get 0 rather than
            // null.
            migrationBuilder.AddColumn<int>(
                name: "SignatureState",
                table: "SessionMeas",
                type: "INTEGER",
                nullable: true,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These drops undo exactly the five columns that Up added, and any values written to
            // them are lost on rollback.
            migrationBuilder.DropColumn(
                name: "ExpectedSignatureIsMissing",
                table: "SessionMeas");

            migrationBuilder.DropColumn(
                name: "InspectorCompanyRegistrationNum",
                table: "SessionMeas");

            migrationBuilder.DropColumn(
                name: "InspectorLicenseNum",
                table: "SessionMeas");

            migrationBuilder.DropColumn(
                name: "InspectorRegistrationNum",
                table: "SessionMeas");

            migrationBuilder.DropColumn(
                name: "SignatureState",
                table: "SessionMeas");
        }
    }
}
