/*
 * Brings the SQLite sync database to the shape SyncDbContext describes. Up creates the cache,
 * completed, response, telemetry and waveform tables and adds command, priority and failure
 * columns to the existing QueueItem table; Down removes those same tables and columns. Guids and
 * DateTimes are stored as TEXT and bools as INTEGER, the SQLite provider's usual mapping. No table
 * declares a foreign key, so the order of creation and dropping carries no dependency.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace OceanSync.Core.Migrations
{
    /// <inheritdoc />
    public partial class SyncQueueAndCaches : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The notification Id has no generation annotation, so the key must arrive already
            // set. RecipientId is a plain column with no index or foreign key.
            migrationBuilder.CreateTable(
                name: "CacheCloudSyncNotifications",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    RecipientId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<int>(type: "INTEGER", nullable: false),
                    Severity = table.Column<int>(type: "INTEGER", nullable: false),
                    Message = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedDateTime = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CacheCloudSyncNotifications", x => x.Id);
                });

            // CommandType is both the key and the only identifying column, so the table holds at
            // most one LastSync per command type.
            migrationBuilder.CreateTable(
                name: "CacheManifest",
                columns: table => new
                {
                    CommandType = table.Column<int>(type: "INTEGER", nullable: false),
                    LastSync = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CacheManifest", x => x.CommandType);
                });

            // IsRead and IsDeleted are non-null flags kept as INTEGER, and CreatedDate and
            // LastModified are required, so an insert must supply all four.
            migrationBuilder.CreateTable(
                name: "CacheMessages",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SenderName = table.Column<string>(type: "TEXT", nullable: true),
                    Subject = table.Column<string>(type: "TEXT", nullable: true),
                    Summary = table.Column<string>(type: "TEXT", nullable: true),
                    IsRead = table.Column<bool>(type: "INTEGER", nullable: false),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    LastModified = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RecipientId = table.Column<Guid>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CacheMessages", x => x.Id);
                });

            // Unlike the other integer keys in this migration, CacheNews.Id has no
            // Sqlite:Autoincrement, matching the ValueGeneratedNever setting in SyncDbContext.
            migrationBuilder.CreateTable(
                name: "CacheNews",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Subject = table.Column<string>(type: "TEXT", nullable: true),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    LastModified = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CacheNews", x => x.Id);
                });

            // The Sqlite:Autoincrement key means SQLite never reuses an id after a row is deleted.
            // Command is an INTEGER here and in ResponseItem, whereas QueueItem gets it as
            // nullable TEXT below.
            migrationBuilder.CreateTable(
                name: "CompletedItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Command = table.Column<int>(type: "INTEGER", nullable: false),
                    CommandId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Completed = table.Column<DateTime>(type: "TEXT", nullable: false),
                    QueueDateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CommandResponseDto = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CompletedItem", x => x.Id);
                });

            // QueueItem exists since InitialCreate with Id, DateTime and Data.
            migrationBuilder.AddColumn<string>(
                name: "Command",
                table: "QueueItem",
                type: "TEXT",
                nullable: true);

            // Adding a non-null column to a table that may already hold rows needs a default. Each
            // existing QueueItem row gets Guid.Empty as its CommandId, so those rows all share one
            // value and cannot be told apart by it.
            migrationBuilder.AddColumn<Guid>(
                name: "CommandId",
                table: "QueueItem",
                type: "TEXT",
                nullable: false,
                defaultValue: Guid.Empty);

            // The same default rule applies here and in the next two columns: existing rows read
            // as QueuePriority 0, InternalCommand false (stored as 0) and FailedCounter 0.
            migrationBuilder.AddColumn<int>(
                name: "QueuePriority",
                table: "QueueItem",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<bool>(
                name: "InternalCommand",
                table: "QueueItem",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "FailedCounter",
                table: "QueueItem",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // FirstFailed is nullable and needs no default; existing rows get null.
            migrationBuilder.AddColumn<DateTime>(
                name: "FirstFailed",
                table: "QueueItem",
                type: "TEXT",
                nullable: true);

            // ResponseItem keeps both the request DTO and the response data as nullable TEXT, next
            // to ReturnCode and ReturnText, and carries InternalCommand as QueueItem does.
            migrationBuilder.CreateTable(
                name: "ResponseItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Command = table.Column<int>(type: "INTEGER", nullable: false),
                    CommandId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SyncedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    QueueDateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CommandResponseData = table.Column<string>(type: "TEXT", nullable: true),
                    CommandRequestDto = table.Column<string>(type: "TEXT", nullable: true),
                    ReturnCode = table.Column<string>(type: "TEXT", nullable: true),
                    ReturnText = table.Column<string>(type: "TEXT", nullable: true),
                    InternalCommand = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ResponseItem", x => x.Id);
                });

            // TelemetricItem holds only an autoincrement Id and a nullable ExceptionJson text
            // column.
            migrationBuilder.CreateTable(
                name: "TelemetricItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ExceptionJson = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TelemetricItem", x => x.Id);
                });

            // UserId is a non-null Guid stored as TEXT, and ValueDataType is a non-null INTEGER
            // kept beside the nullable text Value.
            migrationBuilder.CreateTable(
                name: "TelemetricsData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    UserId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Category = table.Column<string>(type: "TEXT", nullable: true),
                    SubCategory = table.Column<string>(type: "TEXT", nullable: true),
                    Key = table.Column<string>(type: "TEXT", nullable: true),
                    Value = table.Column<string>(type: "TEXT", nullable: true),
                    ValueDataType = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TelemetricsData", x => x.Id);
                });

            // WaveformPNG is the only BLOB column in this migration; it is nullable, while the
            // three Guid columns are not.
            migrationBuilder.CreateTable(
                name: "WaveformQueue",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    UserId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SectionId = table.Column<Guid>(type: "TEXT", nullable: false),
                    ExposureId = table.Column<Guid>(type: "TEXT", nullable: false),
                    WaveformPNG = table.Column<byte[]>(type: "BLOB", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_WaveformQueue", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops things in the same order Up created them; with no foreign keys between
            // these tables, the order does not affect success.
            migrationBuilder.DropTable(
                name: "CacheCloudSyncNotifications");

            migrationBuilder.DropTable(
                name: "CacheManifest");

            migrationBuilder.DropTable(
                name: "CacheMessages");

            migrationBuilder.DropTable(
                name: "CacheNews");

            migrationBuilder.DropTable(
                name: "CompletedItem");

            // Dropping these six columns takes QueueItem back to its earlier columns, and the
            // values they held, including each CommandId and FailedCounter, are lost.
            migrationBuilder.DropColumn(
                name: "Command",
                table: "QueueItem");
            migrationBuilder.DropColumn(
                name: "CommandId",
                table: "QueueItem");
            migrationBuilder.DropColumn(
                name: "QueuePriority",
                table: "QueueItem");
            migrationBuilder.DropColumn(
                name: "InternalCommand",
                table: "QueueItem");
            migrationBuilder.DropColumn(
                name: "FailedCounter",
                table: "QueueItem");
            migrationBuilder.DropColumn(
                name: "FirstFailed",
                table: "QueueItem");

            migrationBuilder.DropTable(
                name: "ResponseItem");

            migrationBuilder.DropTable(
                name: "TelemetricItem");

            migrationBuilder.DropTable(
                name: "TelemetricsData");

            // WaveformQueue goes last, so after Down the database holds none of the tables Up
            // created.
            migrationBuilder.DropTable(
                name: "WaveformQueue");
        }
    }
}
