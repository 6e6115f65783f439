using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace OceanSync.Core.Migrations.OceanNextQueueDb
{
    /// <inheritdoc />
    public partial class Init : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops every table in this schema, so any queued sync data still stored
            // locally is lost; only the table order below carries meaning.
            migrationBuilder.DropTable(
                name: "CloudUser");

            migrationBuilder.DropTable(
                name: "Dept");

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

            migrationBuilder.DropTable(
                name: "Room");

            migrationBuilder.DropTable(
                name: "SessionMeasChild");

            migrationBuilder.DropTable(
                name: "SessionTemplateChild");

            migrationBuilder.DropTable(
                name: "SessionTemplateFolder");

            migrationBuilder.DropTable(
                name: "SharedRow");

            migrationBuilder.DropTable(
                name: "SyncManifest");

            migrationBuilder.DropTable(
                name: "Tube");

            migrationBuilder.DropTable(
                name: "UserDefEquipment");

            // SessionMeas and SessionTemplate are dropped last, after the other tables, including
            // SessionMeasChild and SessionTemplateChild. Keep them last if any table references
            // them, since SQLite with foreign keys enforced can refuse to drop a parent table
            // while referencing rows remain.
            migrationBuilder.DropTable(
                name: "SessionMeas");

            migrationBuilder.DropTable(
                name: "SessionTemplate");
        }
    }
}
