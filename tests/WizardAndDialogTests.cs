using System;
using System.IO;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using Autodesk.ADT.AecDtlDbUI.Forms;
using Xunit;

namespace AecDtlDb.Tests
{
    public class WizardAndDialogTests
    {
        static XMLManager StampManager()
        {
            XMLManager manager = new XMLManager();
            manager.AddRecipe(new StampXMLWriter { HasBlockField = true, BlockField = "BLOCK", HasBlockScaleField = true, BlockScaleField = "SCALE" });
            return manager;
        }

        [Fact]
        public void A_column_a_recipe_uses_is_in_use_and_others_are_not()
        {
            XMLManager manager = StampManager();
            Assert.True(manager.IsUsingColumnName("block"));
            Assert.False(manager.IsUsingColumnName("WIDTH"));
            Assert.False(new XMLManager().IsUsingColumnName("BLOCK"));
        }

        [Fact]
        public void Column_names_are_checked_for_length_blanks_and_bad_characters()
        {
            XMLManager manager = StampManager();
            manager.SetExistingColumnInfo(new ColumnDataContainer());
            Assert.True(manager.IsColumnNameValid("WIDTH", "DBTYPE_R8"));
            Assert.False(manager.IsColumnNameValid(" WIDTH", "DBTYPE_R8"));
            Assert.False(manager.IsColumnNameValid("A.B", "DBTYPE_R8"));
            Assert.False(manager.IsColumnNameValid(new string('A', 66), "DBTYPE_R8"));
        }

        [Fact]
        public void The_columns_a_recipe_needs_and_the_table_lacks_become_wizard_added()
        {
            XMLManager manager = StampManager();
            ColumnDataContainer existing = new ColumnDataContainer();
            existing.Add(new TableColumnInfo("Block", "DBTYPE_WVARCHAR", true));
            manager.SetExistingColumnInfo(existing);
            manager.UpdateColumnMap();
            manager.UpdateColumnMap();
            ColumnDataContainer added = manager.GetWizardAddedColumns();
            Assert.Equal(1, added.Count);
            Assert.Equal("DBTYPE_R8", added["SCALE"].type);
        }

        [Fact]
        public void A_written_recipe_loads_again_with_its_views()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                XMLManager manager = StampManager();
                StampXMLWriter copy = (StampXMLWriter)manager.GetRecipe(manager.GetAllViewNames()[0]).CloneMe();
                copy.ViewName = "Plan";
                manager.AddRecipe(copy);
                manager.Run(path, "mm");

                XMLManager loaded = new XMLManager();
                Assert.True(loaded.Initialize(path));
                Assert.Equal("mm", loaded.Units);
                Assert.Equal(2, loaded.GetAllViewNames().Count);
                Assert.Equal("BLOCK", loaded.GetStampRecipe("plan").BlockField);
                Assert.True(loaded.DeleteRecipe("Plan", false));
                Assert.False(loaded.HasRecipe("Plan"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void A_recipe_the_wizard_cannot_edit_is_refused()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(path, "<AecRecipeSpec defaultUnit='mm'><Recipe><Implementation><ObjectARX funcRcp='Custom'/></Implementation></Recipe></AecRecipeSpec>");
                Assert.False(new XMLManager().Initialize(path));
                Assert.False(new XMLManager().Initialize(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        class HelpDialog : DtlDialogBase
        {
            public void AskForHelp() => ShowDialogHelp();
        }

        [Fact]
        public void Help_hands_the_topic_to_the_host_help()
        {
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("AEC_HELP_LOG", log);
            try
            {
                using (HelpDialog dialog = new HelpDialog())
                {
                    dialog.SetHelp("keynote_topic");
                    dialog.AskForHelp();
                }
                Assert.Equal("|keynote_topic", File.ReadAllText(log).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("AEC_HELP_LOG", null);
                File.Delete(log);
            }
        }
    }
}
