using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.Data;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Xunit;

namespace AecDtlDb.Tests
{
    public class ComponentLibraryTests
    {
        [Fact]
        public void A_component_gets_its_size_table_with_standard_and_added_columns_and_loses_it_on_delete()
        {
            using (var file = new TestDb("Components", "INSERT INTO ComponentGroups VALUES (100001, 0, 'Masonry', 'brick', 'MAS', '');"))
            {
                var db = new ComponentDbManager(file.Path_);
                db.EstablishConnection();
                var columns = new SizeTableColumnInfoContainer();
                columns.Add(new TableColumnInfo("BLOCK", "DBTYPE_WVARCHAR", true));
                var component = new Component { Id = 100001, ParentGroupId = 100001, Name = "Brick" };
                Assert.True(db.CreateNewComponent("Brick_100001", ref component, columns));
                Assert.True(db.SetColumnDisplayData(component.Id, "BLOCK", "Block name"));

                ColumnDataContainer created = db.GetColumnInfo("Brick_100001");
                Assert.True(created.ContainsKey("ID") && created.ContainsKey("KEYNOTE") && created.ContainsKey("BLOCK"));
                Assert.Equal("Block name", db.GetColumnDisplayName(component.Id, "BLOCK"));
                Assert.Equal(0, db.ComponentSizeTableDataManager.GetRowCount("Brick_100001"));

                ComponentDataGraph graph = ComponentDataGraph.CreateComponentDataGraph(db.GetAllGroups(), db.GetAllComponents());
                Assert.Equal(100001, graph.GetMaxLeafID());
                Assert.Equal(100001, graph.FindLeafNode("brick").ParentNode.TaggedObjectID);

                Assert.True(db.DeleteComponentTable(component));
                Assert.Equal(0, db.GetColumnInfo("Brick_100001").Count);
                Assert.Null(db.GetComponent(component.Id));
                db.Disconnect();
            }
        }
    }
}
