using System;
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
using Autodesk.ADT.AecDtlDbUI.Controls;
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
                return RunEditComponentWizard(fingerprint, manager, ref component);
            }

            public bool RunEditComponentWizard(DtlFingerprint fingerprint, XMLManager manager, ref Component component)
            {
                manager.AddRecipe(new StampXMLWriter { HasBlockField = true, BlockField = "BLOCK", HasBlockScaleField = true, BlockScaleField = "SCALE" });
                manager.UpdateColumnMap();
                component.Description = "Stamped";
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
        static TreeNode Node(Form form, string name) => Ui.Nodes(Tree(form).Nodes).Single(n => ((DtlTreeNodeBase)n).DataGraphNode.TaggedObject.LookupName == name);
        static void Select(Form form, string name) => Tree(form).SelectedNode = Node(form, name);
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
                Ui.Run(manager.ShowDialog, form =>
                {
                    Assert.Equal("Office", Ui.Find<TextBox>(form, "textBoxManufacture").Text);
                    Select(form, "Brick");
                    Assert.Equal("Ann", Ui.Find<TextBox>(form, "textBoxManufacture").Text);
                    Assert.Equal("http://example.org", Ui.Find<TextBox>(form, "textBoxWebAddress").Text);
                    Assert.Equal(2, Grid(form).RowDataCount);
                    Assert.NotNull(Ui.Find<PictureBox>(form, "imageBoxDetailImage").Image);

                    FilterTextBox filter = Ui.Find<FilterTextBox>(form, "textBoxFilterString");
                    filter.Text = "block";
                    filter.filterChanged(filter.Text);
                    Assert.Equal(new[] { "Masonry", "Blocks", "Block" }, Ui.Nodes(Tree(form).Nodes[0].Nodes).Select(n => ((DtlTreeNodeBase)n).DataGraphNode.TaggedObject.LookupName));

                    Ui.Commit(Ui.Find<ComboBox>(form, "comboBoxCurrentDatabase"), 1);
                    Assert.NotNull(Node(form, "Beam"));
                    Ui.Click(form, "buttonClose");
                });
                Assert.Equal(other.Path_, manager.SelectedDatabase);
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
    }
}
