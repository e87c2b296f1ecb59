using System;
using System.Collections.Generic;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> A column of a size table: its name, its OLE DB type name (DBTYPE_WVARCHAR, DBTYPE_R8...) and whether it takes nulls. </summary>
    public class TableColumnInfo
    {
        public string name;
        public string type;
        public bool nullable;

        public TableColumnInfo(string name, string type, bool nullable)
        {
            this.name = name;
            this.type = type;
            this.nullable = nullable;
        }
    }

    /// <summary> The columns of a table by name, names compared without regard to case, in the order they were added. </summary>
    public class ColumnDataContainer
    {
        private readonly List<TableColumnInfo> columns = new List<TableColumnInfo>();

        public TableColumnInfo this[string name] => columns.Find(c => string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase));

        public int Count => columns.Count;

        public IList<TableColumnInfo> TableColumnInfo => columns.AsReadOnly();

        public bool ContainsKey(string name) => this[name] != null;

        public void Add(TableColumnInfo column)
        {
            columns.Add(column);
        }

        public void Add(IEnumerable<TableColumnInfo> newColumns)
        {
            foreach (TableColumnInfo column in newColumns)
                Add(column);
        }
    }
}
