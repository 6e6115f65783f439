#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using DormeLin.Core.Data;

namespace DormeLin.Core.Migrations.TelsaLixQueueDb
{
    /// <inheritdoc />
    [DbContext(typeof(TelsaLixQueueDbContext))]
    [Migration("20230112144351_Init")]
    public partial class Init : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "SharedRow",
                columns: table => new
                {
                    SharedRowID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SharedRowTableCode = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    SharedRowUserEMail = table.Column<string>(type: "TEXT", maxLength: 500, nullable: false)
                },
                constraints: table =>
                {
                    // The key spans ID, table code and e-mail, so the same ID may appear again
                    // with a different table code or user e-mail.
                    table.PrimaryKey("PK_SharedRow", x => new { x.SharedRowID, x.SharedRowTableCode, x.SharedRowUserEMail });
                });

            migrationBuilder.CreateTable(
                name: "SyncAction",
                columns: table => new
                {
                    SyncActionID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SyncActionCode = table.Column<string>(type: "TEXT", nullable: false),
                    SyncActionProcessing = table.Column<bool>(type: "INTEGER", nullable: false),
                    SyncActionProcessingWith = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    SyncActionRecordID = table.Column<int>(type: "INTEGER", nullable: false),
                    SyncActionRetryAttempts = table.Column<int>(type: "INTEGER", nullable: false),
                    SyncActionTableSchema = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    SyncActionTableType = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SyncAction", x => x.SyncActionID);
                });

            // SharedRowLogged refers to SyncAction, so it must be created after SyncAction exists.
            // It also logs a copy of the SharedRow columns rather than a key to SharedRow.
            migrationBuilder.CreateTable(
                name: "SharedRowLogged",
                columns: table => new
                {
                    SharedRowLoggedSyncActionID = table.Column<int>(type: "INTEGER", nullable: false),
                    SharedRowLoggedID = table.Column<int>(type: "INTEGER", nullable: false),
                    SharedRowLoggedTableCode = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    SharedRowLoggedUserEMail = table.Column<string>(type: "TEXT", maxLength: 500, nullable: false),
                    SharedRowLoggedOrigin = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // Deleting a SyncAction also deletes every SharedRowLogged row tied to it, so
                    // finished actions take their logged rows with them.
                    table.ForeignKey(
                        name: "FK_SharedRowLogged_SyncAction_SharedRowLoggedSyncActionID",
                        column: x => x.SharedRowLoggedSyncActionID,
                        principalTable: "SyncAction",
                        principalColumn: "SyncActionID",
                        onDelete: ReferentialAction.Cascade);
                });

            // This index serves lookups of the logged rows for one action and the cascade delete
            // from SyncAction.
            migrationBuilder.CreateIndex(
                name: "IX_SharedRowLogged_SharedRowLoggedSyncActionID",
                table: "SharedRowLogged",
                column: "SharedRowLoggedSyncActionID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SharedRow has no foreign keys in either direction, so its drop order does not
            // matter.
            migrationBuilder.DropTable(
                name: "SharedRow");

            migrationBuilder.DropTable(
                name: "SharedRowLogged");

            // SyncAction is dropped last because SharedRowLogged holds a foreign key to it.
            // Dropping it earlier would fail the constraint or leave dangling references.
            migrationBuilder.DropTable(
                name: "SyncAction");
        }
    }
}
