/*
 * Runs the stand-alone keynote editor form through creating a database, adding to it, saving it
 * and switching to another file, then reopens the new file in the picker dialog to check what was
 * written. The handlers given to Ui.Run follow each other in the order the editor opens windows,
 * and Ui.ChooseFile answers a file prompt with a path. The tree helpers come from
 * KeynoteDialogTests through a static import.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using Xunit;
using static AecDtlDb.Tests.KeynoteDialogTests;

namespace AecDtlDb.Tests
{
    [Collection("UI")]
    public class KeynoteEditorTests
    {
        [Fact]
        public void E1_a_new_database_from_the_template_is_edited_and_saved_and_another_is_browsed_to()
        {
            using (var other = new TestDb("Keynotes", "INSERT INTO Keynotes VALUES (1, 0, 'S1', 'Second');"))
            {
                string created = Path.Combine(other.Folder, "new.db");
                Form editor = AecKeynoteEditorForm.CreateForm();
                ComboBox databases = Ui.Find<ComboBox>(editor, "comboBoxCurrentDatabase");
                Ui.Run(editor.ShowDialog,
                    form => Ui.Click(form, "buttonNew"),
                    Ui.ChooseFile(created),
                    form =>
                    {
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        // New group and new leaf are raised on the tree directly; the reopened
                        // dialog shows D1 under Doors, so the new group is selected once created.
                        Tree(form).RaiseNewGroupEvent();
                    },
                    group =>
                    {
                        Ui.Type(group, "textBoxName", "Doors");
                        Ui.Click(group, "buttonOK");
                    },
                    form => Tree(form).RaiseNewLeafEvent(),
                    keynote =>
                    {
                        Ui.Type(keynote, "textBoxKey", "D1");
                        Ui.Type(keynote, "textBoxNote", "Door");
                        Ui.Click(keynote, "buttonOK");
                    },
                    form =>
                    {
                        Ui.Click(form, "buttonSave");
                        // After saving, committing the last combo box entry leads to a file
                        // prompt, which is answered with the other database.
                        Ui.Commit(databases, databases.Items.Count - 1);
                    },
                    Ui.ChooseFile(other.Path_),
                    form =>
                    {
                        Select(form, "S1");
                        Tree(form).RaiseDeleteEvent();
                    },
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Commit(databases, 0),
                    Ui.Answer(DialogResult.Cancel),
                    form =>
                    {
                        Assert.Equal(other.Path_, databases.SelectedItem);
                        // Closing and answering No drops the delete, so the other file still has
                        // one keynote.
                        Ui.Click(form, "buttonClose");
                    },
                    Ui.Answer(DialogResult.No));

                var saved = new AecKeynoteDialog(created, "D1", Dbs(created));
                Ui.Run(saved.ShowDialog, form => Ui.Click(form, "buttonOK"));
                Assert.Equal("D1", saved.GetSelectedKeyOrName());
                Assert.StartsWith("Doors", Node(saved.DialogForm, "D1").Parent.Text);
                Assert.Equal(1L, other.Scalar("SELECT count(*) FROM Keynotes"));
            }
        }
    }
}
