/*
 * Tests the component wizard's recipe manager and several dialogs. The non-UI tests cover
 * XMLManager's column-name checks, column mapping, writing and reloading recipe XML, and refusing
 * files it cannot edit. The UI tests cover DtlDialogBase help, the view add, rename and delete
 * prompts, the image picker, and remembered dialog bounds. They hand each modal call to Ui.Run,
 * which gives every newly shown form the next step in order, so a step that opens another dialog
 * waits for a later step to close it.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form;
using Autodesk.ADT.AecDtlDbUI.Forms;
using Xunit;

namespace AecDtlDb.Tests
{
    /// <summary>
    /// Being in the "UI" collection keeps xUnit from running these tests in parallel with others in
    /// it, since Ui.Run acts on whichever visible form in Application.OpenForms is newest.
    /// </summary>
    [Collection("UI")]
    public class WizardAndDialogTests
    {
        /// <summary>
        /// One stamp recipe whose block and block scale come from the columns BLOCK and SCALE; most
        /// tests start from this manager.
        /// </summary>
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
            // Column lookup ignores case: BLOCK was configured, yet "block" is in use, while a
            // manager with no recipes uses no column.
            Assert.True(manager.IsUsingColumnName("block"));
            Assert.False(manager.IsUsingColumnName("WIDTH"));
            Assert.False(new XMLManager().IsUsingColumnName("BLOCK"));
        }

        [Fact]
        public void Column_names_are_checked_for_length_blanks_and_bad_characters()
        {
            XMLManager manager = StampManager();
            // Supplies the existing columns the checks compare against, here none.
            manager.SetExistingColumnInfo(new ColumnDataContainer());
            Assert.True(manager.IsColumnNameValid("WIDTH", "DBTYPE_R8"));
            // A leading blank makes the name invalid rather than being trimmed.
            Assert.False(manager.IsColumnNameValid(" WIDTH", "DBTYPE_R8"));
            Assert.False(manager.IsColumnNameValid("A.B", "DBTYPE_R8"));
            // A 66-character name is refused as too long.
            Assert.False(manager.IsColumnNameValid(new string('A', 66), "DBTYPE_R8"));
        }

        [Fact]
        public void The_columns_a_recipe_needs_and_the_table_lacks_become_wizard_added()
        {
            XMLManager manager = StampManager();
            ColumnDataContainer existing = new ColumnDataContainer();
            // The table already has Block, which matches BLOCK regardless of case, so only SCALE
            // is missing and gets added as a double (DBTYPE_R8).
            existing.Add(new TableColumnInfo("Block", "DBTYPE_WVARCHAR", true));
            manager.SetExistingColumnInfo(existing);
            manager.UpdateColumnMap();
            // A second update must not add SCALE again; the count of 1 below checks that.
            manager.UpdateColumnMap();
            ColumnDataContainer added = manager.GetWizardAddedColumns();
            Assert.Equal(1, added.Count);
            Assert.Equal("DBTYPE_R8", added["SCALE"].type);
        }

        [Fact]
        public void A_written_recipe_loads_again_with_its_views()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // A fractional scale is written and read in the invariant form under a comma locale.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                XMLManager manager = StampManager();
                // Clones the single existing view and turns the copy into a view with a fixed
                // scale of 0.5 instead of a scale column, keeping BLOCK from the clone.
                StampXMLWriter copy = (StampXMLWriter)manager.GetRecipe(manager.GetAllViewNames()[0]).CloneMe();
                copy.ViewName = "Plan";
                copy.HasBlockScaleField = false;
                copy.BlockScale = 0.5;
                manager.AddRecipe(copy);
                // Writes every recipe to the file, with "mm" as the unit read back below.
                manager.Run(path, "mm");
                Assert.Contains("<Scale>0.5</Scale>", File.ReadAllText(path));

                XMLManager loaded = new XMLManager();
                Assert.True(loaded.Initialize(path));
                Assert.Equal("mm", loaded.Units);
                Assert.Equal(2, loaded.GetAllViewNames().Count);
                // Views are found regardless of case: "plan" finds "Plan".
                Assert.Equal("BLOCK", loaded.GetStampRecipe("plan").BlockField);
                Assert.Equal(0.5, loaded.GetStampRecipe("plan").BlockScale);
                // Passing false deletes without asking; the W2 test passes true and must answer a
                // prompt.
                Assert.True(loaded.DeleteRecipe("Plan", false));
                Assert.False(loaded.HasRecipe("Plan"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [Fact]
        public void A_recipe_the_wizard_cannot_edit_is_refused()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // A recipe whose implementation is not Stamp cannot be loaded.
                File.WriteAllText(path, "<AecRecipeSpec defaultUnit='mm'><Recipe><Implementation><ObjectARX funcRcp='Custom'/></Implementation></Recipe></AecRecipeSpec>");
                Assert.False(new XMLManager().Initialize(path));
                // An unreadable view refuses the file even when a good view follows it.
                XMLManager manager = StampManager();
                manager.Run(path, "mm");
                // Inserts a Stamp view named Bad before the first Recipe element that Run wrote.
                File.WriteAllText(path, File.ReadAllText(path).Replace("<Recipe",
                    "<Recipe idStr='Bad'><Label>Bad</Label><Implementation><ObjectARX funcRcp='Stamp'/></Implementation><Data><Item idStr='block'><AcadBlockProps><BlockName>B</BlockName></AcadBlockProps></Item></Data></Recipe><Recipe"));
                Assert.False(new XMLManager().Initialize(path));
                // A missing file yields false instead of an exception.
                Assert.False(new XMLManager().Initialize(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Exposes the protected ShowDialogHelp so the test can call it as the Help button would.
        /// </summary>
        class HelpDialog : DtlDialogBase
        {
            public void AskForHelp() => ShowDialogHelp();
        }

        [Fact]
        public void Help_and_F1_hand_the_topic_to_the_host_help()
        {
            string log = Path.GetTempFileName();
            // Help requests are appended to the file this variable names, one line each, which the
            // test reads back.
            Environment.SetEnvironmentVariable("AEC_HELP_LOG", log);
            try
            {
                using (HelpDialog dialog = new HelpDialog())
                {
                    TextBox box = new TextBox();
                    dialog.Controls.Add(box);
                    dialog.SetHelp("keynote_topic");
                    dialog.AskForHelp();
                    // F1 on a control of the dialog reaches the same help.
                    Message f1 = Message.Create(box.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)Keys.F1, IntPtr.Zero);
                    // True means the dialog consumed F1 before the text box saw it.
                    Assert.True(box.PreProcessMessage(ref f1));
                }
                // Two lines, one from the direct call and one from F1, both carrying the topic set
                // on the dialog.
                Assert.Equal(new[] { "|keynote_topic", "|keynote_topic" }, File.ReadAllLines(log));
            }
            finally
            {
                Environment.SetEnvironmentVariable("AEC_HELP_LOG", null);
                File.Delete(log);
            }
        }

        [Fact]
        public void W2_views_are_added_and_renamed_with_unique_names_and_deleted_after_asking()
        {
            XMLManager manager = new XMLManager();
            manager.AddRecipe(new StampXMLWriter { ViewName = "Plan", HasBlockField = true, BlockField = "BLOCK" });
            string first = "Plan";
            string added = null, renamed = null;
            // Adding a view shows one dialog, accepted with OK, and returns the new view's name
            // without typing one.
            Ui.Run(() => { added = manager.AddView(first); return DialogResult.OK; }, Ui.Answer(DialogResult.OK));
            Ui.Run(() => { renamed = manager.RenameView(added); return DialogResult.OK; },
                view =>
                {
                    // The lowercase of an existing name is refused even though case differs: a
                    // message box follows, answered OK, and the name dialog opens again.
                    Ui.Type(view, "NewViewName", first.ToLower());
                    Ui.Click(view, "buttonOK");
                },
                Ui.Answer(DialogResult.OK),
                view =>
                {
                    // Surrounding blanks are trimmed, so " Section " becomes "Section".
                    Ui.Type(view, "NewViewName", " Section ");
                    Ui.Click(view, "buttonOK");
                });
            Assert.Equal("Section", renamed);
            // The rename changed the added view rather than adding a third, and the view kept
            // BLOCK copied from Plan.
            Assert.Equal(new[] { first, "Section" }, manager.GetAllViewNames().Cast<string>());
            Assert.Equal("BLOCK", manager.GetStampRecipe("Section").BlockField);

            bool deleted = true;
            // Answering No keeps the view and returns false; the same call answered Yes deletes
            // it.
            Ui.Run(() => { deleted = manager.DeleteRecipe("Section", true); return DialogResult.OK; }, Ui.Answer(DialogResult.No));
            Assert.False(deleted);
            Ui.Run(() => { deleted = manager.DeleteRecipe("Section", true); return DialogResult.OK; }, Ui.Answer(DialogResult.Yes));
            Assert.True(deleted);
            Assert.False(manager.HasRecipe("Section"));
        }

        static string ImageFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aecimages-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two valid 4×4 PNG files, then a text file and an empty .png that cannot be decoded.
            foreach (string name in new[] { "wall2.png", "door.png" })
                new Bitmap(4, 4).Save(Path.Combine(folder, name));
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "not an image");
            File.WriteAllText(Path.Combine(folder, "broken.png"), string.Empty);
            return folder;
        }

        [Fact]
        public void W6_an_image_is_picked_from_the_folder_starting_at_the_given_name()
        {
            string folder = ImageFolder();
            try
            {
                // "wall" is matched against the start of file names, so wall2.png is preselected.
                var picker = new AecSelectImageFile(folder, "wall");
                Ui.Run(picker.ShowDialog, form =>
                {
                    ListBox files = Ui.Find<ListBox>(form, "listBoxFileNames");
                    // Only .png files are listed, the undecodable one included, and readme.txt is
                    // left out.
                    Assert.Equal(new[] { "broken.png", "door.png", "wall2.png" }, files.Items.Cast<string>().OrderBy(f => f));
                    Assert.Equal("wall2.png", files.SelectedItem);
                    // A damaged image file shows no preview.
                    files.SelectedItem = "broken.png";
                    Assert.Null(Ui.Find<PictureBox>(form, "pictureBox").Image);
                    files.SelectedItem = "door.png";
                    Ui.Click(form, "buttonOK");
                });
                // The result is the bare file name, not a path inside the folder.
                Assert.Equal("door.png", picker.SelectedFileName);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void S1_a_dialog_reopens_where_it_was_closed()
        {
            string folder = ImageFolder();
            try
            {
                new Autodesk.ADT.AecDtlDbUI.Components.Forms.AecComponentManagerForm("Test", "none.db", 0, 0, new System.Collections.Specialized.StringCollection(), true, null);
                // Adding the current second to the left edge makes the bounds differ between runs,
                // so a match cannot come from a position stored by an earlier run.
                Rectangle closedAt = new Rectangle(37 + DateTime.Now.Second, 41, 520, 430);
                Ui.Run(new AecSelectImageFile(folder, "").ShowDialog, form =>
                {
                    form.Bounds = closedAt;
                    // Closing with Cancel still stores where the dialog was.
                    Ui.Click(form, "buttonCancel");
                });
                Ui.Run(new AecSelectImageFile(folder, "").ShowDialog, form =>
                {
                    // A new picker instance opens at exactly the stored bounds.
                    Assert.Equal(closedAt, form.Bounds);
                    Ui.Click(form, "buttonCancel");
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
