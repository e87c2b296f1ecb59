using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.ADT.AecDtlDbLib.Data;
using Microsoft.Data.Sqlite;

namespace Autodesk.ADT.AecDtlDbLib.DBAccess
{
    /// <summary> Opens a detail database file (SQLite) and reads and changes what every kind of detail database has. </summary>
    public abstract class DataBaseAccessManagerBase
    {
        private const string BadNameCharacters = ".!`[]\"";

        protected DataBaseAccessManagerBase(string dataBasePath)
        {
            DataBasePath = dataBasePath;
        }

        public string DataBasePath { get; }

        public SqliteConnection Connection { get; private set; }

        /// <summary> The GUID of the open database's fingerprint. </summary>
        public string DBGuid => new FingerprintDataManager(this).GetFingerprint(1)?.Guid;

        /// <summary> A file that is missing, can't be read or is marked read-only is read-only. </summary>
        public static bool IsDbReadOnly(string dataBasePath)
        {
            try
            {
                return (File.GetAttributes(dataBasePath) & FileAttributes.ReadOnly) != 0;
            }
            catch (SystemException)
            {
                return true;
            }
        }

        /// <summary> True when the name may be used for a table or column: no control characters and none of . ! ` [ ] ". </summary>
        public static bool CheckDBObjectNameForBadCharacters(string name)
        {
            foreach (char c in name)
            {
                if (char.IsControl(c) || BadNameCharacters.IndexOf(c) >= 0)
                    return false;
            }
            return true;
        }

        /// <summary> Opens the file, read-only when the file is. Returns null when it is missing or can't be opened. </summary>
        public SqliteConnection EstablishConnection()
        {
            if (Connection != null)
                return Connection;
            if (string.IsNullOrEmpty(DataBasePath) || !File.Exists(DataBasePath))
                return null;
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder
            {
                DataSource = DataBasePath,
                Mode = IsDbReadOnly(DataBasePath) ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWrite,
                Pooling = false,
            };
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            try
            {
                connection.Open();
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                HandleException(ex);
                return null;
            }
            Connection = connection;
            return connection;
        }

        public void Disconnect()
        {
            Connection?.Close();
        }

        public void HandleException(Exception ex)
        {
            Trace.TraceError("{0}: {1}", DataBasePath, ex);
        }

        public SqliteCommand CreateCommand(string sql, params object[] namesAndValues)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1] ?? DBNull.Value);
            return command;
        }

        /// <summary> Runs a statement with its parameters; returns the number of rows it changed. </summary>
        protected internal int Execute(string sql, params object[] namesAndValues)
        {
            using (SqliteCommand command = CreateCommand(sql, namesAndValues))
                return command.ExecuteNonQuery();
        }

        /// <summary> The columns of a table with the type names they were made with. </summary>
        public ColumnDataContainer GetColumnInfo(string tableName)
        {
            ColumnDataContainer columns = new ColumnDataContainer();
            using (SqliteCommand command = CreateCommand("SELECT name, type, \"notnull\" FROM pragma_table_info($table)", "$table", tableName))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    columns.Add(new TableColumnInfo(reader.GetString(0), reader.GetString(1), reader.GetInt64(2) == 0));
            }
            return columns;
        }

        /// <summary> Runs the work in one transaction: all of it is written, or nothing when a statement fails. </summary>
        protected internal bool ExecuteInTransaction(Action work)
        {
            try
            {
                using (SqliteTransaction transaction = Connection.BeginTransaction())
                {
                    work();
                    transaction.Commit();
                }
                return true;
            }
            catch (SqliteException ex)
            {
                HandleException(ex);
                return false;
            }
        }

        /// <summary> Adds the columns the table lacks, in one transaction, and lists the names it added. </summary>
        public bool AppendColumns(string tableName, ColumnDataContainer newColumns, StringCollection columnNamesGenerated)
        {
            ColumnDataContainer existing = GetColumnInfo(tableName);
            List<TableColumnInfo> missing = newColumns.TableColumnInfo.Where(column => !existing.ContainsKey(column.name)).ToList();
            if (missing.Any(column => !CheckDBObjectNameForBadCharacters(column.name) || !CheckDBObjectNameForBadCharacters(column.type)))
                return false;
            bool appended = ExecuteInTransaction(() =>
            {
                foreach (TableColumnInfo column in missing)
                {
                    Execute($"ALTER TABLE \"{tableName}\" ADD COLUMN \"{column.name}\" {column.type}");
                    columnNamesGenerated.Add(column.name);
                }
            });
            if (!appended)
                columnNamesGenerated.Clear();
            return appended;
        }
    }
}
