using System;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbLib.Components.Data
{
    /// <summary> The columns of a component's size table: the standard columns every size table has, then the added ones. </summary>
    public class SizeTableColumnInfoContainer : ColumnDataContainer
    {
        /// <summary> The row id; the key of size-table rows. </summary>
        public const string IdColumn = "ID";

        private static readonly TableColumnInfo[] standardColumns =
        {
            new TableColumnInfo(IdColumn, "DBTYPE_I4", false),
            new TableColumnInfo("DESCRIPTION", "DBTYPE_WVARCHAR", true),
            new TableColumnInfo("KEYNOTE", "DBTYPE_WVARCHAR", true),
        };

        public SizeTableColumnInfoContainer()
        {
            Add(standardColumns);
        }

        public static ColumnDataContainer StandardColumnInfo => new SizeTableColumnInfoContainer();

        public static bool IsStandardColumn(string columnName) =>
            Array.Exists(standardColumns, c => string.Equals(c.name, columnName, StringComparison.OrdinalIgnoreCase));
    }
}
