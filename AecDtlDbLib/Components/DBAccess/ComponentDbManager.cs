/*
 * Reads component groups, components, path-key folders and column display names from a SQLite
 * detail database, and writes each change straight back. Writes go through the base class's
 * Execute, one statement at a time, or through ExecuteInTransaction when several statements must
 * succeed together. Parameters travel as alternating name/value arrays built by ComponentValues
 * and GroupValues. ComponentSizeTableDataManager works through this manager's commands, so both
 * share one connection. EstablishConnection must have succeeded before any call here, because
 * CreateCommand uses Connection directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Text;
using Autodesk.ADT.AecDtlDbLib.Components.Data;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Microsoft.Data.Sqlite;

namespace Autodesk.ADT.AecDtlDbLib.Components.DBAccess
{
    /// <summary> Reads a component database and writes each change to it at once. </summary>
    public class ComponentDbManager : DataBaseAccessManagerBase
    {
        /// <summary>
        /// The order fixes the reader ordinals 0–9 in ReadComponent and the value order of the
        /// INSERT in CreateNewComponent; change all three together.
        /// </summary>
        private const string ComponentColumns = "Id, ParentGroupId, Name, TableName, SearchKey, Author, Url, Description, DateCreated, DateModified";
        /// <summary>
        /// This order must match ReadGroup's ordinals 0–5 and the INSERT in AddComponentGroup.
        /// </summary>
        private const string GroupColumns = "Id, ParentGroupId, Name, SearchKey, PathKey, Picture";

        public ComponentDbManager(string dataBasePath) : base(dataBasePath)
        {
            // Made once per manager and given this instance, so it always queries through this
            // manager's connection.
            ComponentSizeTableDataManager = new ComponentSizeTableDataManager(this);
        }

        /// <summary> Follows the file. </summary>
        public bool ReadOnly => IsDbReadOnly(DataBasePath);

        public ComponentSizeTableDataManager ComponentSizeTableDataManager { get; }

        /// <summary>
        /// The result holds ComponentGroup objects in name order, ready for
        /// ComponentDataGraph.CreateComponentDataGraph.
        /// </summary>
        public DtlObjectCollection GetAllGroups() => Read($"SELECT {GroupColumns} FROM ComponentGroups ORDER BY Name", ReadGroup);

        public DtlObjectCollection GetAllComponents() => Read($"SELECT {ComponentColumns} FROM Components ORDER BY Name", ReadComponent);

        /// <summary> The component with the given id, or null. </summary>
        public Component GetComponent(int id)
        {
            DtlObjectCollection found = Read($"SELECT {ComponentColumns} FROM Components WHERE Id = $id", ReadComponent, "$id", id);
            // Only the first matching row is used; no row gives null.
            return found.Count > 0 ? (Component)found[0] : null;
        }

        /// <summary> Path keys and the folders, beside the database, that they stand for. </summary>
        public SortedList GetDirKeys()
        {
            SortedList dirKeys = new SortedList();
            using (SqliteCommand command = CreateCommand("SELECT PathKey, Folder FROM DirKeys"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    dirKeys[reader.GetString(0)] = reader.GetString(1);
            }
            return dirKeys;
        }

        /// <summary> Writes the component's record and creates its size table with the given columns, in one transaction. </summary>
        public bool CreateNewComponent(string tableName, ref Component component, SizeTableColumnInfoContainer columns)
        {
            // An empty or rejected name returns false before anything is written.
            if (string.IsNullOrEmpty(tableName) || !CheckDBObjectNameForBadCharacters(tableName))
                return false;
            // Double-quoting the name works because the check has already rejected any double
            // quote in it.
            StringBuilder sql = new StringBuilder($"CREATE TABLE \"{tableName}\" (");
            foreach (TableColumnInfo column in columns.TableColumnInfo)
            {
                // One bad column name or type aborts the whole create with false, with nothing
                // written.
                if (!CheckDBObjectNameForBadCharacters(column.name) || !CheckDBObjectNameForBadCharacters(column.type))
                    return false;
                sql.Append($"\"{column.name}\" {column.type}");
                // The ID column is matched ignoring case and takes PRIMARY KEY in place of NOT
                // NULL. For the standard columns this gives: CREATE TABLE "T" ("ID" DBTYPE_I4
                // PRIMARY KEY, "DESCRIPTION" DBTYPE_WVARCHAR, "KEYNOTE" DBTYPE_WVARCHAR).
                if (string.Equals(column.name, SizeTableColumnInfoContainer.IdColumn, StringComparison.OrdinalIgnoreCase))
                    sql.Append(" PRIMARY KEY");
                else if (!column.nullable)
                    sql.Append(" NOT NULL");
                sql.Append(", ");
            }
            // Removes the ", " left after the last column.
            sql.Length -= 2;
            sql.Append(")");
            // TableName is set on the caller's object before the transaction runs, so it stays set
            // even when false is returned.
            component.TableName = tableName;
            object[] values = ComponentValues(component);
            // The table and its record commit together. A SqliteException in either rolls both
            // back and gives false.
            return ExecuteInTransaction(() =>
            {
                Execute(sql.ToString());
                Execute($"INSERT INTO Components ({ComponentColumns}) VALUES ($id, $parent, $name, $table, $search, $author, $url, $description, $created, $modified)",
                    values);
            });
        }

        public bool UpdateComponentRecordData(Component component)
        {
            // True only when exactly one row has the component's Id; an unknown Id changes nothing
            // and gives false.
            return Execute("UPDATE Components SET ParentGroupId = $parent, Name = $name, TableName = $table, SearchKey = $search, Author = $author, " +
                "Url = $url, Description = $description, DateCreated = $created, DateModified = $modified WHERE Id = $id", ComponentValues(component)) == 1;
        }

        public bool UpdateGroupRecordData(ComponentGroup group)
        {
            return Execute("UPDATE ComponentGroups SET ParentGroupId = $parent, Name = $name, SearchKey = $search, PathKey = $path, Picture = $picture WHERE Id = $id",
                GroupValues(group)) == 1;
        }

        public bool AddComponentGroup(ref ComponentGroup group)
        {
            // The Id is taken from the group as given; this insert does not ask the database for
            // one.
            return Execute($"INSERT INTO ComponentGroups ({GroupColumns}) VALUES ($id, $parent, $name, $search, $path, $picture)", GroupValues(group)) == 1;
        }

        /// <summary> Drops the component's size table and removes its record and column names. </summary>
        public bool DeleteComponentTable(Component component)
        {
            return ExecuteInTransaction(() =>
            {
                // A name with bad characters skips the DROP, but the display names and the record
                // are still deleted in the same transaction.
                if (CheckDBObjectNameForBadCharacters(component.TableName))
                    Execute($"DROP TABLE IF EXISTS \"{component.TableName}\"");
                Execute("DELETE FROM ColumnDisplayNames WHERE ComponentId = $id", "$id", component.Id);
                Execute("DELETE FROM Components WHERE Id = $id", "$id", component.Id);
            });
        }

        public bool DeleteComponentGroup(ComponentGroup group)
        {
            return Execute("DELETE FROM ComponentGroups WHERE Id = $id", "$id", group.Id) == 1;
        }

        /// <summary> Sets the name a size-table column shows for the given component. </summary>
        public bool SetColumnDisplayData(int componentId, string columnName, string displayName)
        {
            // A row that clashes with an existing row on a unique key replaces it rather than
            // failing.
            return Execute("INSERT OR REPLACE INTO ColumnDisplayNames (ComponentId, ColumnName, DisplayName) VALUES ($id, $column, $display)",
                "$id", componentId, "$column", columnName, "$display", displayName) == 1;
        }

        /// <summary> The name a size-table column shows for the given component; the column's own name when none is set. </summary>
        public string GetColumnDisplayName(int componentId, string columnName)
        {
            using (SqliteCommand command = CreateCommand("SELECT DisplayName FROM ColumnDisplayNames WHERE ComponentId = $id AND ColumnName = $column",
                "$id", componentId, "$column", columnName))
                return command.ExecuteScalar() as string ?? columnName;
        }

        /// <summary>
        /// namesAndValues is forwarded unchanged as name/value pairs to CreateCommand; read maps
        /// the current row to one object.
        /// </summary>
        private DtlObjectCollection Read(string sql, Func<SqliteDataReader, DtlObject> read, params object[] namesAndValues)
        {
            DtlObjectCollection objects = new DtlObjectCollection();
            using (SqliteCommand command = CreateCommand(sql, namesAndValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    objects.Add(read(reader));
            }
            return objects;
        }

        /// <summary>
        /// Both dates go through Date, so an unset date is stored as NULL.
        /// </summary>
        private static object[] ComponentValues(Component c) => new object[]
        {
            "$id", c.Id, "$parent", c.ParentGroupId, "$name", c.Name, "$table", c.TableName, "$search", c.SearchKey,
            "$author", c.Author, "$url", c.Url, "$description", c.Description,
            "$created", Date(c.DateCreated), "$modified", Date(c.DateModified),
        };

        private static object[] GroupValues(ComponentGroup g) => new object[]
        {
            "$id", g.Id, "$parent", g.ParentGroupId, "$name", g.Name, "$search", g.SearchKey, "$path", g.PathKey, "$picture", g.Picture,
        };

        /// <summary>
        /// DateTime.MinValue, the default of an unset property, becomes NULL. Any other date keeps
        /// only year, month and day, so the time of day is lost on saving.
        /// </summary>
        private static string Date(DateTime date) => date == DateTime.MinValue ? null : date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// NULL reads back as DateTime.MinValue, so an unset date stays unset across a save and
        /// reload.
        /// </summary>
        private static DateTime ReadDate(SqliteDataReader reader, int ordinal) =>
            reader.IsDBNull(ordinal) ? DateTime.MinValue : DateTime.Parse(reader.GetString(ordinal), CultureInfo.InvariantCulture);

        /// <summary>
        /// Text fields go through FingerprintDataManager.Text, which turns NULL into an empty
        /// string.
        /// </summary>
        private static DtlObject ReadGroup(SqliteDataReader reader) => new ComponentGroup
        {
            Id = reader.GetInt32(0),
            ParentGroupId = reader.GetInt32(1),
            Name = FingerprintDataManager.Text(reader, 2),
            SearchKey = FingerprintDataManager.Text(reader, 3),
            PathKey = FingerprintDataManager.Text(reader, 4),
            Picture = FingerprintDataManager.Text(reader, 5),
        };

        private static DtlObject ReadComponent(SqliteDataReader reader) => new Component
        {
            Id = reader.GetInt32(0),
            ParentGroupId = reader.GetInt32(1),
            Name = FingerprintDataManager.Text(reader, 2),
            TableName = FingerprintDataManager.Text(reader, 3),
            SearchKey = FingerprintDataManager.Text(reader, 4),
            Author = FingerprintDataManager.Text(reader, 5),
            Url = FingerprintDataManager.Text(reader, 6),
            Description = FingerprintDataManager.Text(reader, 7),
            DateCreated = ReadDate(reader, 8),
            DateModified = ReadDate(reader, 9),
        };
    }

    /// <summary> Reads the rows of components' size tables. </summary>
    public class ComponentSizeTableDataManager
    {
        private readonly ComponentDbManager dataBase;

        internal ComponentSizeTableDataManager(ComponentDbManager dataBase)
        {
            this.dataBase = dataBase;
        }

        public int GetRowCount(string tableName)
        {
            // A rejected name gives 0, the same as an empty table.
            if (!DataBaseAccessManagerBase.CheckDBObjectNameForBadCharacters(tableName))
                return 0;
            using (SqliteCommand command = dataBase.CreateCommand($"SELECT COUNT(*) FROM \"{tableName}\""))
                return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary> Writes the deleted, edited and added rows of a size table in one transaction; a new row without an ID gets the next one. </summary>
        public bool SaveRows(string tableName, DataTable rows)
        {
            if (!DataBaseAccessManagerBase.CheckDBObjectNameForBadCharacters(tableName))
                return false;
            string id = SizeTableColumnInfoContainer.IdColumn;
            return dataBase.ExecuteInTransaction(() =>
            {
                // Deletions run first. A deleted row's values can only be read through
                // DataRowVersion.Original; reading the current version of a deleted row throws.
                foreach (DataRow row in rows.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        dataBase.Execute($"DELETE FROM \"{tableName}\" WHERE \"{id}\" = $id", "$id", row[id, DataRowVersion.Original]);
                }
                foreach (DataRow row in rows.Rows)
                {
                    // Unchanged, deleted and detached rows are skipped in this pass.
                    if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
                        continue;
                    if (row.IsNull(id))
                    {
                        // The query runs inside the transaction, so rows inserted earlier in the
                        // same call count. Example: with IDs 1, 2 and 5 the next is 6, and after
                        // that insert the following new row gets 7. An empty table gives 0 + 1 =
                        // 1.
                        using (SqliteCommand next = dataBase.CreateCommand($"SELECT IFNULL(MAX(\"{id}\"), 0) + 1 FROM \"{tableName}\""))
                            row[id] = Convert.ToInt32(next.ExecuteScalar());
                    }
                    List<object> values = new List<object>();
                    List<string> names = new List<string>();
                    // Each column becomes parameter $p plus its position. For example, column 2
                    // binds as $p2 in both the INSERT list and the UPDATE SET list.
                    for (int i = 0; i < rows.Columns.Count; i++)
                    {
                        names.Add($"\"{rows.Columns[i].ColumnName}\"");
                        values.Add("$p" + i);
                        values.Add(row[i]);
                    }
                    // An UPDATE matches on the row's original ID, so an edited ID changes the
                    // stored key of that row.
                    string sql = row.RowState == DataRowState.Added
                        ? $"INSERT INTO \"{tableName}\" ({string.Join(", ", names)}) VALUES ({string.Join(", ", names.Select((n, i) => "$p" + i))})"
                        : $"UPDATE \"{tableName}\" SET {string.Join(", ", names.Select((n, i) => n + " = $p" + i))} WHERE \"{id}\" = $original";
                    values.Add("$original");
                    // For an added row this binds NULL; the INSERT text never refers to $original.
                    values.Add(row.RowState == DataRowState.Modified ? row[id, DataRowVersion.Original] : null);
                    dataBase.Execute(sql, values.ToArray());
                }
            });
        }
    }
}
