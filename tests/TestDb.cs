/*
 * Builds a throwaway SQLite database for one test. The constructor runs a shipped schema script
 * and any extra SQL into a file in a fresh temporary folder. Scalar runs more SQL on a new
 * connection each time, and Dispose deletes the folder.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace AecDtlDb.Tests
{
    /// <summary> A database made from a shipped schema in a temporary folder. </summary>
    sealed class TestDb : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "aecdtldb-" + Guid.NewGuid().ToString("N"));
        public readonly string Path_;

        public TestDb(string schema, string extraSql = "")
        {
            Directory.CreateDirectory(Folder);
            Path_ = Path.Combine(Folder, schema + ".db");
            // The schema is read from the Schema folder beside the test binaries, and extraSql is
            // appended so both run as one command text.
            Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", schema + ".sql")) + extraSql);
        }

        public object Scalar(string sql) => Run(sql);

        object Run(string sql)
        {
            // Pooling is off so disposing the connection releases the file, which lets Dispose
            // delete the folder.
            using (var connection = new SqliteConnection($"Data Source={Path_};Pooling=False"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            // Resets attributes such as read-only, since Directory.Delete fails on a read-only
            // file.
            File.SetAttributes(Path_, FileAttributes.Normal);
            Directory.Delete(Folder, true);
        }
    }
}
