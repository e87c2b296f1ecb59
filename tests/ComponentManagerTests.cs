using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbUI.Components;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Xunit;
using static AecDtlDb.Tests.KeynoteDialogTests;

namespace AecDtlDb.Tests
{
    [Collection("UI")]
    public class ComponentManagerTests
    {
        const string Data = @"
INSERT INTO ComponentGroups VALUES (100001, 0, 'Masonry', 'brick wall', 'MAS', ''), (100002, 100001, 'Blocks', 'block', '', ''), (100003, 0, 'Steel', 'metal', 'STL', '');
INSERT INTO Components VALUES (100001, 100001, 'Brick', 'Brick_100001', 'brick', 'Ann', 'http://example.org', 'Clay brick', '2026-01-02', '2026-02-03'),
    (100002, 100002, 'Block', 'Block_100002', 'block', '', '', '', '2026-01-02', '2026-01-02');
INSERT INTO DirKeys VALUES ('MAS', 'masonry'), ('STL', 'steel');
UPDATE Fingerprint SET Author = 'Office';
CREATE TABLE Brick_100001 (ID DBTYPE_I4 PRIMARY KEY, DESCRIPTION DBTYPE_WVARCHAR, KEYNOTE DBTYPE_WVARCHAR);
INSERT INTO Brick_100001 VALUES (1, 'Small', 'W1'), (2, 'Large', '');
CREATE TABLE Block_100002 (ID DBTYPE_I4 PRIMARY KEY, DESCRIPTION DBTYPE_WVARCHAR, KEYNOTE DBTYPE_WVARCHAR);";

        /// <summary> The host's image store: component images named after the component, beside the database. </summary>
        sealed class Images : IDetailObjectImagePath, IDetailDataGridDragDrop
        {
            public string Dropped;
            static string Find(ComponentDbManager db, string name) => Directory.GetFiles(Path.GetDirectoryName(db.DataBasePath), name + ".*").FirstOrDefault();
            public string GetDbImagePath(ComponentDbManager db) => null;
            public string GetComponentImagePath(ComponentDbManager db, int tableID) => Find(db, $"component_{tableID}");
            public string GetComponentImagePath(ComponentDbManager db, Component component) => null;
            public string GetImagePath(ComponentDbManager db, int tableID, int rowID, int width, int height, ref bool thumbnail) => Find(db, $"component_{tableID}_{rowID}") ?? Find(db, $"component_{tableID}");
            public string GetGroupImagePath(ComponentDbManager db, int groupID) => null;
            public string GetGroupImagePath(ComponentDbManager db, ComponentGroup group) => null;
            public string GetGroupImagesPath(ComponentDbManager db, int groupID) => null;
            public string GetGroupImagesPath(ComponentDbManager db, ComponentGroup group) => null;
            public string GetGroupOrAncestorImagePath(ComponentDbManager db, ComponentGroup group) => null;
            public string FindImage(ComponentDbManager db, int compID, int rowID, int width, int height, ref bool thumbnail) => null;
            public string FindImage(ComponentDbManager db, Component component) => null;
            public string FindImage(ComponentDbManager db, ComponentGroup group) => null;
            public void SetDatabase(string databasePath) { }
            public void DoPreDragDrop(ref string fileName, ComponentDbManager db, int tableId, int sizeRowId) =>
                fileName = Path.Combine(Path.GetDirectoryName(db.DataBasePath), $"component_{tableId}_{sizeRowId}{Path.GetExtension(fileName)}");
            public void DoPostDragDrop(Control control, string fileName) => Dropped = fileName;
        }

        /// <summary> The host's wizard: a stamp recipe that needs a block and a scale column. </summary>
        sealed class StampWizard : IComponentWizard
        {
            public bool RunAddComponentWizard(DtlFingerprint fingerprint, XMLManager manager, ref Component component)
            {
                component.Name = "Stamp";
                component.TableName = $"Stamp_{component.Id}";
                return Run(manager, component, "BLOCK", "Stamped");
            }

            public bool RunEditComponentWizard(DtlFingerprint fingerprint, XMLManager manager, ref Component component) =>
                Run(manager, component, "SYMBOL", "Restamped");

            static bool Run(XMLManager manager, Component component, string blockField, string description)
            {
                manager.AddRecipe(new StampXMLWriter { HasBlockField = true, BlockField = blockField, HasBlockScaleField = true, BlockScaleField = "SCALE" });
                manager.UpdateColumnMap();
                component.Description = description;
                return true;
            }
        }

        static AecComponentManagerForm Manager(TestDb file, bool managerMode = true, int table = 0, int row = 0, params string[] more)
        {
            var manager = new AecComponentManagerForm("Test", file.Path_, table, row, Dbs(new[] { file.Path_ }.Concat(more).ToArray()), managerMode, new StampWizard());
            manager.ComponentImagePath = new Images();
            return manager;
        }

        static ComponentTreeControl Tree(Form form) => Ui.Find<ComponentTreeControl>(form, "treeViewDetailTree");
        static DetailDataGridControl Grid(Form form) => Ui.Find<DetailDataGridControl>(form, "dataGridSizeTable");
        static TreeNode Node(Form form, string name) => Ui.Node(Tree(form), name);
        static void Select(Form form, string name) => Ui.Select(Tree(form), name);
        static void EditMode(Form form) => Ui.Click(form, "toggleButtonEditModeSwitch");
        static object Scalar(TestDb file, string sql) => file.Scalar(sql);

        [Fact]
        public void C1_C5_a_preselected_row_is_inserted_from_the_select_variant()
        {
            using (var file = new TestDb("Components", Data))
            {
                var manager = Manager(file, false, 100001, 2);
                Ui.Run(manager.ShowDialog, form =>
                {
                    Assert.Equal(new ComponentStringResourceManager().GetString("SelectComponentDialogCaption"), form.Text);
                    Assert.False(Ui.Find<Button>(form, "toggleButtonEditModeSwitch").Enabled);
                    Ui.Click(form, "buttonInsertComponent");
                });
                Assert.Equal(file.Path_, manager.SelectedDatabase);
                Assert.Equal(100001, manager.SelectedTable);
                Assert.Equal(2, manager.SelectedRowID);
                Assert.Equal(Scalar(file, "SELECT Guid FROM Fingerprint"), manager.SelectedDatabaseGUID);
            }
        }

        [Fact]
        public void C2_C3_C4_databases_switch_the_filter_narrows_and_the_info_and_image_follow_the_selection()
        {
            using (var file = new TestDb("Components", Data))
            using (var other = new TestDb("Components", "INSERT INTO ComponentGroups VALUES (100001, 0, 'Timber', '', '', ''); INSERT INTO Components (Id, ParentGroupId, Name, TableName) VALUES (100001, 100001, 'Beam', 'Beam_100001');"))
            {
                new Bitmap(4, 4).Save(Path.Combine(file.Folder, "component_100001.png"));
                var manager = Manager(file, more: other.Path_);
                Ui.Run(manager.ShowDialog,
                    form =>
                    {
                        Assert.Equal("Office", Ui.Find<TextBox>(form, "textBoxManufacture").Text);
                        Select(form, "Brick");
                        Assert.Equal("Ann", Ui.Find<TextBox>(form, "textBoxManufacture").Text);
                        Assert.Equal("http://example.org", Ui.Find<TextBox>(form, "textBoxWebAddress").Text);
                        Assert.Equal(2, Grid(form).RowDataCount);
                        Assert.NotNull(Ui.Find<PictureBox>(form, "imageBoxDetailImage").Image);
                        // A group after a component shows the group's image, here none.
                        Select(form, "Masonry");
                        Assert.Null(Ui.Find<PictureBox>(form, "imageBoxDetailImage").Image);

                        Ui.Filter(form, "textBoxFilterString", "block");
                        Assert.Equal(new[] { "Masonry", "Blocks", "Block" }, Ui.Nodes(Tree(form).Nodes[0].Nodes).Select(Ui.Name));

                        // Pending grid edits are offered for saving before the database changes.
                        EditMode(form);
                        Select(form, "Block");
                        Type(form, Grid(form).NewRowIndex, "ID", "7");
                        Ui.Commit(Ui.Find<ComboBox>(form, "comboBoxCurrentDatabase"), 1);
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        Assert.NotNull(Node(form, "Beam"));
                        Ui.Click(form, "buttonClose");
                    });
                Assert.Equal(other.Path_, manager.SelectedDatabase);
                Assert.Equal(7L, Scalar(file, "SELECT ID FROM Block_100002"));
            }
        }

        [Fact]
        public void C5_a_read_only_database_offers_no_edit_mode()
        {
            using (var file = new TestDb("Components", Data))
            {
                File.SetAttributes(file.Path_, FileAttributes.ReadOnly);
                Ui.Run(Manager(file).ShowDialog, form =>
                {
                    Assert.False(Ui.Find<Button>(form, "toggleButtonEditModeSwitch").Enabled);
                    Ui.Click(form, "buttonClose");
                });
            }
        }

        [Fact]
        public void C6_C7_C10_groups_are_added_and_edited_without_duplicate_names_and_the_fingerprint_is_edited()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        Ui.Click(form, "buttonNewGroup");
                    },
                    group =>
                    {
                        Ui.Find<ComboBox>(group, "comboBoxPathKey").SelectedIndex = 1;
                        Ui.Type(group, "textBoxName", "Timber");
                        Ui.Type(group, "textBoxFilterKeywords", "wood");
                        Ui.Click(group, "buttonOK");
                    },
                    form =>
                    {
                        Select(form, "Timber");
                        Ui.Click(form, "buttonEdit");
                    },
                    group =>
                    {
                        Ui.Type(group, "textBoxName", "Steel");
                        Ui.Click(group, "buttonOK");
                    },
                    Ui.Answer(DialogResult.OK),
                    group =>
                    {
                        Ui.Type(group, "textBoxName", "Timbers");
                        Ui.Click(group, "buttonOK");
                    },
                    form =>
                    {
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        Ui.Click(form, "buttonEdit");
                    },
                    fingerprint =>
                    {
                        Ui.Type(fingerprint, "textBoxDisplayName", "Office parts");
                        Ui.Click(fingerprint, "buttonOK");
                    },
                    form => Ui.Click(form, "buttonClose"));
                Assert.Equal("wood", Scalar(file, "SELECT SearchKey FROM ComponentGroups WHERE Name = 'Timbers' AND ParentGroupId = 0 AND Id = 100004 AND PathKey = 'STL'"));
                Assert.Equal(1L, Scalar(file, "SELECT count(*) FROM ComponentGroups WHERE Name = 'Steel'"));
                Assert.Equal("Office parts", Scalar(file, "SELECT DisplayName FROM Fingerprint"));
            }
        }

        [Fact]
        public void C8_C9_a_component_is_added_and_edited_through_the_wizard()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog, form =>
                {
                    EditMode(form);
                    Select(form, "Blocks");
                    Ui.Click(form, "buttonNewComponent");
                    Select(form, "Stamp");
                    Ui.Click(form, "buttonEdit");
                    Ui.Click(form, "buttonClose");
                });
                Assert.Equal("Restamped", Scalar(file, "SELECT Description FROM Components WHERE Id = 100003 AND ParentGroupId = 100002 AND TableName = 'Stamp_100003'"));
                Assert.Equal("ID,DESCRIPTION,KEYNOTE,BLOCK,SCALE,SYMBOL", Scalar(file, "SELECT group_concat(name) FROM pragma_table_info('Stamp_100003')"));
            }
        }

        [Fact]
        public void C11_C12_a_component_moves_across_path_keys_after_asking_and_a_group_is_deleted_with_everything_under_it()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Block");
                        Tree(form).RaiseCutEvent();
                        Select(form, "Steel");
                        Tree(form).RaisePasteEvent();
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        Select(form, "Masonry");
                        Ui.Click(form, "buttonDelete");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Click(form, "buttonClose"));
                Assert.Equal(100003L, Scalar(file, "SELECT ParentGroupId FROM Components WHERE Name = 'Block'"));
                Assert.Equal("Steel", Scalar(file, "SELECT group_concat(Name) FROM ComponentGroups"));
                Assert.Equal("Block_100002", Scalar(file, "SELECT group_concat(name) FROM sqlite_master WHERE type = 'table' AND name LIKE '%_1000%'"));
            }
        }

        /// <summary> Types into a cell as the user does: the cell becomes current, is edited and left. </summary>
        static void Type(Form form, int row, string column, string text)
        {
            DetailDataGridControl grid = Grid(form);
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void C13_size_rows_are_edited_and_leaving_asks_to_save_discard_or_stay()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Brick");
                        Type(form, 0, "DESCRIPTION", "Discarded");
                        Select(form, "Block");
                    },
                    Ui.Answer(DialogResult.Cancel),
                    form =>
                    {
                        Assert.Equal(100001, Grid(form).CurrentTableID);
                        Select(form, "Block");
                    },
                    Ui.Answer(DialogResult.No),
                    form =>
                    {
                        Assert.Equal(100002, Grid(form).CurrentTableID);
                        Select(form, "Brick");
                        Assert.Equal("Small", Grid(form).Rows[0].Cells["DESCRIPTION"].Value);
                        Type(form, 0, "DESCRIPTION", "Tiny");
                        Grid(form).Rows.RemoveAt(1);
                        // Two rows through the new row, their ids left to the save; the blank new row left behind is no row.
                        Type(form, Grid(form).NewRowIndex, "DESCRIPTION", "Huge");
                        Type(form, Grid(form).NewRowIndex, "DESCRIPTION", "Vast");
                        EditMode(form);
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        // The grid shows the saved ids and nothing is asked again, also when edit mode is entered and left.
                        Assert.Equal(new object[] { 1, 2, 3 }, Enumerable.Range(0, 3).Select(i => Grid(form).Rows[i].Cells["ID"].Value));
                        EditMode(form);
                        EditMode(form);
                        Ui.Click(form, "buttonClose");
                    });
                Assert.Equal("1 Tiny,2 Huge,3 Vast", Scalar(file, "SELECT group_concat(ID || ' ' || ifnull(DESCRIPTION, '')) FROM (SELECT * FROM Brick_100001 ORDER BY ID)"));
            }
        }

        [Fact]
        public void C13_text_a_number_column_cannot_take_is_not_stored_and_the_edits_beside_it_are_saved()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Brick");
                        Type(form, 0, "DESCRIPTION", "Tiny");
                        Type(form, Grid(form).NewRowIndex, "ID", "wide");
                        EditMode(form);
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Brick");
                        Type(form, 1, "DESCRIPTION", "Big");
                        Type(form, 0, "ID", "wide");
                        Select(form, "Block");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Click(form, "buttonClose"));
                Assert.Equal("1 Tiny,2 Big", Scalar(file, "SELECT group_concat(ID || ' ' || DESCRIPTION) FROM (SELECT * FROM Brick_100001 ORDER BY ID)"));
            }
        }

        [Fact]
        public void C14_a_column_is_added_and_a_display_name_changed()
        {
            using (var file = new TestDb("Components", Data))
            {
                Ui.Run(Manager(file).ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Brick");
                        Grid(form).AddColumn();
                    },
                    column =>
                    {
                        Ui.Find<ComboBox>(column, "comboBoxFieldType").SelectedIndex = 3;
                        Ui.Type(column, "textBoxFieldName", "WIDTH");
                        Ui.Type(column, "textBoxDisplayName", "Width");
                        Ui.Click(column, "buttonOK");
                    },
                    form => Grid(form).EditColumn(Grid(form).Columns["DESCRIPTION"].Index),
                    column =>
                    {
                        Ui.Type(column, "textBoxDisplayName", "Size");
                        Ui.Click(column, "buttonOK");
                    },
                    form => Grid(form).AddColumn(),
                    column =>
                    {
                        // A name the table already has adds nothing and leaves its display name.
                        Ui.Find<ComboBox>(column, "comboBoxFieldType").SelectedIndex = 3;
                        Ui.Type(column, "textBoxFieldName", "WIDTH");
                        Ui.Type(column, "textBoxDisplayName", "Breite");
                        Ui.Click(column, "buttonOK");
                    },
                    form =>
                    {
                        Assert.Equal("Width", Grid(form).Columns["WIDTH"].HeaderText);
                        Assert.Equal("Size", Grid(form).Columns["DESCRIPTION"].HeaderText);
                        Ui.Click(form, "buttonClose");
                    });
                Assert.Equal("DBTYPE_R8", Scalar(file, "SELECT type FROM pragma_table_info('Brick_100001') WHERE name = 'WIDTH'"));
                Assert.Equal("DESCRIPTION Size,WIDTH Width", Scalar(file, "SELECT group_concat(ColumnName || ' ' || DisplayName) FROM (SELECT * FROM ColumnDisplayNames WHERE ComponentId = 100001 ORDER BY ColumnName)"));
            }
        }

        [Fact]
        public void C15_a_keynote_cell_shows_its_note_and_is_edited_through_the_keynote_dialog()
        {
            using (var file = new TestDb("Components", Data))
            using (var keynotes = new TestDb("Keynotes", "INSERT INTO Keynotes VALUES (1, 0, 'W1', 'Brick'), (2, 0, 'W2', 'Stud');"))
            {
                var manager = Manager(file);
                manager.KeynoteDBList = Dbs(keynotes.Path_);
                Ui.Run(manager.ShowDialog,
                    form =>
                    {
                        EditMode(form);
                        Select(form, "Brick");
                        DataGridViewCell cell = Grid(form).Rows[0].Cells["KEYNOTE"];
                        Assert.Equal("W1", cell.FormattedValue);
                        Assert.Equal("Brick", cell.ToolTipText);
                        Grid(form).CurrentCell = cell;
                        Grid(form).KeynoteSelector.GridCellContextMenu.Items[0].PerformClick();
                    },
                    dialog =>
                    {
                        KeynoteDialogTests.Select(dialog, "W2");
                        Ui.Click(dialog, "buttonOK");
                    },
                    form => EditMode(form),
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Click(form, "buttonClose"));
                Assert.Equal("W2", Scalar(file, "SELECT KEYNOTE FROM Brick_100001 WHERE ID = 1"));
            }
        }

        [Fact]
        public void C16_an_image_dropped_on_a_size_row_is_stored_by_the_host_and_shown()
        {
            using (var file = new TestDb("Components", Data))
            {
                string image = Path.Combine(file.Folder, "photo.png");
                new Bitmap(4, 4).Save(image);
                var images = new Images();
                var manager = Manager(file);
                manager.DragDropManager = images;
                Ui.Run(manager.ShowDialog, form =>
                {
                    Select(form, "Brick");
                    DetailDataGridControl grid = Grid(form);
                    Rectangle row = grid.GetRowDisplayRectangle(1, false);
                    Point drop = grid.PointToScreen(new Point(row.X + row.Width / 2, row.Y + row.Height / 2));
                    typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid,
                        new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { image }), 0, drop.X, drop.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
                    Assert.NotNull(Ui.Find<PictureBox>(form, "imageBoxDetailImage").Image);
                    Ui.Click(form, "buttonClose");
                });
                Assert.Equal(Path.Combine(file.Folder, "component_100001_2.png"), images.Dropped);
                Assert.True(File.Exists(images.Dropped));
            }
        }
    }
}
