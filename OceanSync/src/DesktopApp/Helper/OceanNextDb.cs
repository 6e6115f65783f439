using Microsoft.Data.Sqlite;

namespace OceanSync.DesktopApp.Helper;

public static class OceanNextDb
{
    /// <summary>
    /// True when the file exists and opens as a SQLite database. It is opened read-only and
    /// without pooling, so no handle stays open afterwards.
    /// </summary>
    public static bool OceanNextDbFileValid(string path)
    {
        if (!File.Exists(path))
            return false;

        var connectionString = new SqliteConnectionStringBuilder
        {
            DataSource = path,
            Mode = SqliteOpenMode.ReadOnly,
            Pooling = false
        }.ToString();

        try
        {
            using var connection = new SqliteConnection(connectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT count(*) FROM sqlite_master";
            command.ExecuteScalar();
            return true;
        }
        catch (SqliteException)
        {
            return false;
        }
    }
}
