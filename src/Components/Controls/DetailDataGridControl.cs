using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Components;
using Component = Autodesk.ADT.AecDtlDbLib.Components.Component;
using Autodesk.ADT.AecDtlDbLib.Components.Data;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// The size table of the selected component: one row a size, headed by the columns' display
    /// names. Edits stay in the grid until they are saved; leaving the table asks first. The grid
    /// holds the rows itself, each tagged with its table row: bound to a table, Mono's grid drops
    /// and duplicates the rows added through its new row.
    /// </summary>
    internal class DetailDataGridControl : DataGridView
    {
        private const string KeynoteColumn = "KEYNOTE";
        private string dataBasePath;
        private string tableName;
        private DataTable table;
        private int currentTableID = -1;

        public event DataGridRowSelectedEventHandler dataGridRowSelected;
        public event InsertRowEventHandler insertRowEvent;

        public DetailDataGridControl()
        {
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AllowDrop = true;
        }

        public IDetailDataGridKeynoteSelector KeynoteSelector { get; set; }

        public KeynoteDictionary KeynoteDictionary { get; set; }

        public IDetailDataGridDragDrop DragDropManager { get; set; }

        public int CurrentTableID => currentTableID;

        /// <summary> The ID of the selected size row, or -1. Setting it selects the row with that ID. </summary>
        public int CurrentRowID
        {
            get
            {
                DataRow row = CurrentRow?.Tag as DataRow;
                return row == null || row.IsNull(SizeTableColumnInfoContainer.IdColumn) ? -1 : Convert.ToInt32(row[SizeTableColumnInfoContainer.IdColumn]);
            }
            set
            {
                foreach (DataGridViewRow row in Rows)
                {
                    if (row.Tag is DataRow tableRow && !tableRow.IsNull(SizeTableColumnInfoContainer.IdColumn)
                        && Convert.ToInt32(tableRow[SizeTableColumnInfoContainer.IdColumn]) == value)
                    {
                        CurrentCell = row.Cells[0];
                        row.Selected = true;
                        return;
                    }
                }
            }
        }

        public int RowDataCount => table == null ? 0 : table.Rows.Count;

        private bool HasChanges => table != null && table.GetChanges() != null;

        /// <summary> Pending edits are offered for saving in the old database before it changes. </summary>
        public void OnDataBaseChanged(string newDataBase)
        {
            AskToSaveData();
            dataBasePath = newDataBase;
            ClearDataGrid();
        }

        public void OnGroupSelected(int groupID)
        {
            ClearDataGrid();
        }

        public void OnTableSelected(int tableID)
        {
            DisplayTable(tableID);
        }

        public void OnCurrentTableModified()
        {
            if (currentTableID > 0)
                DisplayTable(currentTableID);
        }

        /// <summary> Leaving a table with unsaved edits asks to save them; Cancel keeps the table. </summary>
        public void TableSelectionChanging(CancelEventArgs e)
        {
            if (AskToSaveData(true) == SaveDataAction.Cancel)
                e.Cancel = true;
        }

        public SaveDataAction AskToSaveData()
        {
            return AskToSaveData(false);
        }

        /// <summary> Asks whether to save the table's edits: Yes saves them, No drops them. </summary>
        public SaveDataAction AskToSaveData(bool cancelable)
        {
            EndRowEdit();
            if (!HasChanges)
                return SaveDataAction.Save;
            DialogResult answer = new ComponentMessageBox().ShowMessageBox(FindForm(), null, "ConfirmSaveSizeTableChanges", [tableName],
                cancelable ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (answer == DialogResult.Cancel)
                return SaveDataAction.Cancel;
            if (answer == DialogResult.Yes)
                return SaveData() ? SaveDataAction.Save : SaveDataAction.Cancel;
            table.RejectChanges();
            FillRows();
            return SaveDataAction.DoNotSave;
        }

        /// <summary> Lets go of the table id first, so emptying the grid selects no row of the old table. </summary>
        public void ClearDataGrid()
        {
            currentTableID = -1;
            Rows.Clear();
            Columns.Clear();
            table = null;
            tableName = null;
        }

        /// <summary> Shows the size table of the component with the given id. </summary>
        public void DisplayTable(int tableID)
        {
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (db.EstablishConnection() == null)
                return;
            try
            {
                Component component = db.GetComponent(tableID);
                if (component == null)
                {
                    ClearDataGrid();
                    return;
                }
                DataTable newTable = new DataTable(component.TableName);
                using (Microsoft.Data.Sqlite.SqliteCommand command = db.CreateCommand($"SELECT * FROM \"{component.TableName}\" ORDER BY \"{SizeTableColumnInfoContainer.IdColumn}\""))
                using (Microsoft.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        newTable.Columns.Add(reader.GetName(i), ClrType(reader.GetDataTypeName(i)));
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        newTable.Rows.Add(values);
                    }
                }
                newTable.AcceptChanges();
                ClearDataGrid();
                table = newTable;
                tableName = component.TableName;
                currentTableID = tableID;
                foreach (DataColumn column in table.Columns)
                    Columns.Add(new DataGridViewTextBoxColumn { Name = column.ColumnName, DataPropertyName = column.ColumnName, ValueType = column.DataType,
                        HeaderText = db.GetColumnDisplayName(tableID, column.ColumnName) });
                FillRows();
            }
            finally
            {
                db.Disconnect();
            }
        }

        /// <summary> Writes the added, edited and deleted rows to the size table in one transaction. </summary>
        public bool SaveData()
        {
            EndRowEdit();
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (table == null || db.EstablishConnection() == null)
                return false;
            try
            {
                if (!db.ComponentSizeTableDataManager.SaveRows(tableName, table))
                    return false;
                table.AcceptChanges();
                // The grid shows what was saved, the ids given to new rows included.
                foreach (DataGridViewRow gridRow in Rows)
                    if (gridRow.Tag is DataRow row)
                        gridRow.SetValues(row.ItemArray);
                return true;
            }
            finally
            {
                db.Disconnect();
            }
        }

        /// <summary> Lets the keynote selector pick the key of the current keynote cell. </summary>
        public void EditKeynoteKey()
        {
            if (KeynoteSelector == null || CurrentCell == null || !IsKeynoteColumn(CurrentCell.ColumnIndex))
                return;
            var dbList = KeynoteDictionary?.DBList ?? new System.Collections.Specialized.StringCollection();
            string key = KeynoteSelector.SelectKeynote(CurrentCell.Value as string, dbList.Count > 0 ? dbList[0] : string.Empty, dbList);
            if (key != null)
            {
                CurrentCell.Value = key;
                NotifyCurrentCellDirty(true);
                EndEdit();
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (currentTableID > 0)
                dataGridRowSelected?.Invoke(currentTableID, CurrentRowID);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0)
                insertRowEvent?.Invoke(CurrentRowID);
        }

        /// <summary> A right click on a keynote cell in edit mode opens the keynote selector's menu. </summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseDown(e);
            if (e.Button != MouseButtons.Right || ReadOnly || KeynoteSelector == null || e.RowIndex < 0 || !IsKeynoteColumn(e.ColumnIndex))
                return;
            CurrentCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            KeynoteSelector.GridCellContextMenu.Show(this, PointToClient(MousePosition));
        }

        /// <summary> Keynote cells show the note of their key as a tooltip. </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (KeynoteDictionary != null && e.RowIndex >= 0 && IsKeynoteColumn(e.ColumnIndex) && e.Value is string key)
                Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = KeynoteDictionary.GetNote(key);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = DragDropManager != null && e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary> An image file dropped on a size row is stored by the host, then shown. </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (DragDropManager == null || !(e.Data.GetData(DataFormats.FileDrop) is string[] files) || files.Length == 0)
                return;
            System.Drawing.Point point = PointToClient(new System.Drawing.Point(e.X, e.Y));
            int rowIndex = HitTest(point.X, point.Y).RowIndex;
            if (rowIndex < 0 || rowIndex >= RowDataCount)
                return;
            CurrentCell = Rows[rowIndex].Cells[0];
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (db.EstablishConnection() == null)
                return;
            string fileName = Path.GetFileName(files[0]);
            try
            {
                DragDropManager.SetDatabase(dataBasePath);
                DragDropManager.DoPreDragDrop(ref fileName, db, currentTableID, CurrentRowID);
            }
            finally
            {
                db.Disconnect();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.Copy(files[0], fileName, true);
            DragDropManager.DoPostDragDrop(this, fileName);
            dataGridRowSelected?.Invoke(currentTableID, CurrentRowID);
        }

        /// <summary> In edit mode a right click on a column header offers a new column or the column's display name. </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (e.Button != MouseButtons.Right || ReadOnly || table == null)
                return;
            ComponentStringResourceManager resourceManager = new ComponentStringResourceManager();
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.Items.Add(resourceManager.GetString("NewColumn"), null, (sender, args) => AddColumn());
            contextMenu.Items.Add(resourceManager.GetString("Edit"), null, (sender, args) => EditColumn(e.ColumnIndex));
            contextMenu.Show(this, PointToClient(MousePosition));
        }

        /// <summary> Appends the column NewColumnForm defines to the size table, with its display name. </summary>
        public void AddColumn()
        {
            if (AskToSaveData(true) == SaveDataAction.Cancel)
                return;
            using NewColumnForm form = new NewColumnForm();
            System.Collections.Specialized.StringCollection displayNames = new System.Collections.Specialized.StringCollection();
            foreach (DataGridViewColumn column in Columns)
                displayNames.Add(column.HeaderText);
            form.ColumnDisplayNames = displayNames;
            if (form.ShowDialog(FindForm()) != DialogResult.OK)
                return;
            ColumnDataContainer newColumns = new ColumnDataContainer();
            newColumns.Add(new TableColumnInfo(form.ColumnName, form.ColumnType, true));
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (db.EstablishConnection() == null)
                return;
            // A name the table already has is not added, and its display name stays.
            System.Collections.Specialized.StringCollection added = new System.Collections.Specialized.StringCollection();
            if (db.AppendColumns(tableName, newColumns, added) && added.Count > 0)
                db.SetColumnDisplayData(currentTableID, form.ColumnName, form.ColumnDisplayName);
            db.Disconnect();
            DisplayTable(currentTableID);
        }

        /// <summary> Changes a column's display name through EditColumnForm. </summary>
        public void EditColumn(int columnIndex)
        {
            DataGridViewColumn column = Columns[columnIndex];
            using EditColumnForm form = new EditColumnForm(column.DataPropertyName, column.HeaderText);
            if (form.ShowDialog(FindForm()) != DialogResult.OK)
                return;
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (db.EstablishConnection() == null)
                return;
            if (db.SetColumnDisplayData(currentTableID, form.ColumnGlobalName, form.ColumnDisplayName))
                column.HeaderText = form.ColumnDisplayName;
            db.Disconnect();
        }

        /// <summary> Shows the rows of the table, each tagged with its table row. </summary>
        private void FillRows()
        {
            Rows.Clear();
            foreach (DataRow row in table.Rows)
                Rows[Rows.Add(row.ItemArray)].Tag = row;
        }

        /// <summary> Text a number column can't take is refused, in the new row too, where Mono would keep it as text. </summary>
        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            try
            {
                if (e.FormattedValue is string text && text.Length > 0)
                    Convert.ChangeType(text, Columns[e.ColumnIndex].ValueType);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ends the cell being edited, dropping text its column can't take, and brings the table up to
        /// the grid: changed cells, added and deleted rows.
        /// </summary>
        private void EndRowEdit()
        {
            if (!EndEdit())
                CancelEdit();
            // Mono counts a row added through the new row as still being added until the new row is
            // left unedited; else, once new rows are off and on again, it takes the last row for the new row.
            if (NewRowIndex >= 0 && CurrentCell != null)
            {
                CurrentCell = Rows[NewRowIndex].Cells[CurrentCell.ColumnIndex];
                CancelEdit();
            }
            if (table == null)
                return;
            System.Collections.Generic.List<DataRow> shown = [];
            foreach (DataGridViewRow gridRow in Rows)
            {
                // A new row the user left blank is no row, also where Mono keeps it once new rows are off.
                if (gridRow.IsNewRow || (gridRow.Tag == null && gridRow.Cells.Cast<DataGridViewCell>().All(cell => cell.Value == null || cell.Value == DBNull.Value)))
                    continue;
                if (!(gridRow.Tag is DataRow row))
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                    gridRow.Tag = row;
                }
                foreach (DataGridViewCell cell in gridRow.Cells)
                {
                    // Compared as text: Mono keeps what is typed in a new row as text.
                    object value = cell.Value ?? DBNull.Value;
                    if (Convert.ToString(row[cell.ColumnIndex]) != Convert.ToString(value))
                        row[cell.ColumnIndex] = value;
                }
                shown.Add(row);
            }
            foreach (DataRow row in table.Select())
                if (!shown.Contains(row))
                    row.Delete();
        }

        private bool IsKeynoteColumn(int columnIndex) =>
            columnIndex >= 0 && string.Equals(Columns[columnIndex].DataPropertyName, KeynoteColumn, StringComparison.OrdinalIgnoreCase);

        private static Type ClrType(string typeName)
        {
            switch (typeName)
            {
                case "DBTYPE_I4": return typeof(int);
                case "DBTYPE_R8": return typeof(double);
                default: return typeof(string);
            }
        }
    }
}
