/*
 * Drives the keynote picker dialog end to end against throwaway databases built from the Data
 * script, and checks both what the dialog returns and what ends up in the file. Each test opens
 * AecKeynoteDialog on a TestDb and passes Ui.Run its ShowDialog plus a list of handlers. The
 * handlers are used in order, one per window that appears, and Ui.Answer replies to a confirmation
 * prompt. Assertions after Ui.Run read the dialog's results or query the file, so they see only
 * what the dialog committed. Tree, Node, Select and Dbs are internal static so another test class
 * can import them.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using Xunit;

namespace AecDtlDb.Tests
{
    /// <summary>
    /// xUnit runs tests that share the UI collection one at a time, so modal dialogs from different
    /// test classes never overlap.
    /// </summary>
    [Collection("UI")]
    public class KeynoteDialogTests
    {
        /// <summary>
        /// Groups are (Id, parent, Name, Description), with parent 0 being the root: Walls (1) and
        /// A1 (2) are top level, and Inner (3) sits in Walls. Keynotes are (Id, ParentGroupId, Key,
        /// Note): W1 and W2 are in Walls, I1 is in Inner, and A1 is in group A1, which makes A1 a
        /// group whose keynote shares its name.
        /// </summary>
        const string Data = @"
INSERT INTO KeynoteGroups VALUES (1, 0, 'Walls', 'Wall notes'), (2, 0, 'A1', 'Stub group'), (3, 1, 'Inner', '');
INSERT INTO Keynotes VALUES (1, 1, 'W1', 'Brick'), (2, 1, 'W2', 'Stud'), (3, 2, 'A1', 'Stub note'), (4, 3, 'I1', 'Inner note');";

        /// <summary>
        /// Builds the database list that the dialog offers; its order is the order of the database
        /// combo box, so index 1 there means the second path.
        /// </summary>
        internal static StringCollection Dbs(params string[] paths)
        {
            StringCollection dbs = new StringCollection();
            dbs.AddRange(paths);
            return dbs;
        }

        /// <summary>
        /// Looks the tree control up by its control name on whichever form is passed in.
        /// </summary>
        internal static KeynoteTreeControl Tree(Form form) => Ui.Find<KeynoteTreeControl>(form, "treeViewKeynoteTree");

        /// <summary>
        /// Finds a tree node by name without changing the selection.
        /// </summary>
        internal static TreeNode Node(Form form, string name) => Ui.Node(Tree(form), name);

        /// <summary>
        /// Makes the named node the tree's selection.
        /// </summary>
        internal static void Select(Form form, string name) => Ui.Select(Tree(form), name);

        /// <summary>
        /// Scalar returns count(*) as a long (the library tests compare it with 1L), so it is
        /// converted to int to match the int literals in the assertions.
        /// </summary>
        static int Count(TestDb file, string sql) => System.Convert.ToInt32(file.Scalar(sql));

        [Fact]
        public void K1_K3_the_given_key_is_preselected_and_picked_with_its_database()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                // Passing the key W2 preselects that keynote when the dialog opens.
                var dialog = new AecKeynoteDialog(file.Path_, "W2", Dbs(file.Path_), false);
                Ui.Run(dialog.ShowDialog, form =>
                {
                    // Node text starts with the key followed by a space, so the first word of the
                    // text is the key.
                    Assert.Equal("W2", Tree(form).SelectedNode.Text.Split(' ')[0]);
                    Ui.Click(form, "buttonOK");
                });
                Assert.Equal("W2", dialog.GetSelectedKeyOrName());
                Assert.Equal("Stud", ((Keynote)dialog.GetSelectedObject()).Note);
                // With false, GetLastUsedDb gives the database path; with true, it gives the Guid
                // stored in the file's Fingerprint table.
                Assert.Equal(file.Path_, dialog.GetLastUsedDb(false));
                Assert.Equal(file.Scalar("SELECT Guid FROM Fingerprint"), dialog.GetLastUsedDb(true));
            }
        }

        [Fact]
        public void K1_K3_a_group_is_picked_only_where_allowed_and_a_stub_group_as_its_keynote()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                // With the last argument true, a group may be picked, here Walls.
                var groups = new AecKeynoteDialog(file.Path_, "Walls", Dbs(file.Path_), true);
                Ui.Run(groups.ShowDialog, form =>
                {
                    // The root stands for the database, not a group.
                    Tree(form).SelectedNode = Tree(form).Nodes[0];
                    // OK stays disabled while the root is selected.
                    Assert.False(Ui.Find<Button>(form, "buttonOK").Enabled);
                    Tree(form).SelectedNode = Node(form, "Walls");
                    Ui.Click(form, "buttonOK");
                });
                Assert.Equal("Walls", ((KeynoteGroup)groups.GetSelectedObject()).Name);

                // In keynote mode the key A1 resolves to the A1 group's single node, which stands
                // for its keynote. A plain group like Walls disables OK, the stub node enables it,
                // and picking it returns the keynote Stub note with key A1.
                var keynotes = new AecKeynoteDialog(file.Path_, "A1", Dbs(file.Path_), false);
                Ui.Run(keynotes.ShowDialog, form =>
                {
                    Assert.Same(Node(form, "A1"), Tree(form).SelectedNode);
                    Select(form, "Walls");
                    Assert.False(Ui.Find<Button>(form, "buttonOK").Enabled);
                    Select(form, "A1");
                    Assert.True(Ui.Find<Button>(form, "buttonOK").Enabled);
                    Ui.Click(form, "buttonOK");
                });
                Assert.Equal("Stub note", ((Keynote)keynotes.GetSelectedObject()).Note);
                Assert.Equal("A1", keynotes.GetSelectedKeyOrName());
            }
        }

        [Fact]
        public void K2_several_keynotes_are_picked()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var dialog = new AecKeynoteDialog(file.Path_, "W1", Dbs(file.Path_));
                Ui.Run(dialog.ShowDialog, form =>
                {
                    // The preselected key is in the selection; I1 is added as a ctrl+click does.
                    Tree(form).SelectedNodes.Add(Node(form, "I1"));
                    Ui.Click(form, "buttonOK");
                });
                // The keys are sorted before comparing, so the test does not depend on the order
                // of the returned list: I1 comes before W1.
                Assert.Equal(new[] { "I1", "W1" }, dialog.GetSelectedKeynotes().Cast<Keynote>().Select(k => k.Key).OrderBy(k => k));
            }
        }

        [Fact]
        public void K4_K5_switching_databases_offers_pending_edits_and_the_filter_narrows_the_tree()
        {
            using (var first = new TestDb("Keynotes", Data))
            using (var second = new TestDb("Keynotes", "INSERT INTO Keynotes VALUES (1, 0, 'S1', 'Second');"))
            {
                var dialog = new AecKeynoteDialog(first.Path_, "W1", Dbs(first.Path_, second.Path_));
                Ui.Run(dialog.ShowDialog,
                    form =>
                    {
                        // Filtering on inner keeps I1, its group Inner and Inner's parent Walls,
                        // besides the root that Skip(1) drops; Inner is capitalised, so the match
                        // ignores case.
                        Ui.Filter(form, "textBoxFilter", "inner");
                        Assert.Equal(new[] { "I1", "Inner", "Walls" }, Ui.Nodes(Tree(form).Nodes).Skip(1).Select(Ui.Name).OrderBy(n => n));
                        Ui.Click(form, "buttonFilter");
                        // Clicking the filter button is expected to bring back the whole tree. The
                        // 7 nodes are the root, Walls, Inner, A1, W1, W2 and I1, since the A1
                        // group and its keynote show as one node.
                        Assert.Equal(7, Ui.Nodes(Tree(form).Nodes).Count());
                        // Delete is used in editor mode. The first Yes confirms deleting W2, the
                        // commit to index 1 switches to the second database, and the second Yes
                        // accepts the pending delete, which is why W2 is gone from the first file
                        // afterwards.
                        Ui.Click(form, "buttonDialogMode");
                        Select(form, "W2");
                        Ui.Click(form, "buttonDelete");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Commit(Ui.Find<ComboBox>(form, "comboBoxCurrentDatabase"), 1),
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        Assert.NotNull(Node(form, "S1"));
                        Ui.Click(form, "buttonCancel");
                    });
                // Cancelling still leaves the second database recorded as last used.
                Assert.Equal(second.Path_, dialog.GetLastUsedDb(false));
                Assert.Equal(0, Count(first, "SELECT count(*) FROM Keynotes WHERE Key = 'W2'"));
            }
        }

        [Fact]
        public void K6_delete_right_after_entering_editor_mode_deletes_and_a_neighbour_of_the_bottom_node_is_selected()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                // A1 is preselected and is the bottom node of the tree.
                var dialog = new AecKeynoteDialog(file.Path_, "A1", Dbs(file.Path_), false);
                Ui.Run(dialog.ShowDialog,
                    form =>
                    {
                        Ui.Click(form, "buttonDialogMode");
                        // Delete acts on the preselected node straight after entering editor mode,
                        // without reselecting it.
                        Ui.Click(form, "buttonDelete");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        // Once the bottom node A1 is gone, its neighbour Walls becomes the
                        // selection. Leaving editor mode then asks about the unsaved delete, and
                        // Yes writes it.
                        Assert.Same(Node(form, "Walls"), Tree(form).SelectedNode);
                        Ui.Click(form, "buttonDialogMode");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form => Ui.Click(form, "buttonCancel"));
                // The whole A1 group row is removed, not just its keynote.
                Assert.Equal(0, Count(file, "SELECT count(*) FROM KeynoteGroups WHERE Name = 'A1'"));
            }
        }

        [Fact]
        public void K6_editor_mode_adds_edits_copies_moves_deletes_and_saves()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var dialog = new AecKeynoteDialog(file.Path_, "", Dbs(file.Path_));
                Ui.Run(dialog.ShowDialog,
                    form =>
                    {
                        Ui.Click(form, "buttonDialogMode");
                        // With the root selected, New Group creates a top-level group. R1 then
                        // lands in Roofs, as the parent check at the end shows, so the new group
                        // is where New Keynote puts it.
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        Ui.Click(form, "buttonNewGroup");
                    },
                    group =>
                    {
                        Ui.Type(group, "textBoxName", "Roofs");
                        Ui.Type(group, "textBoxDescription", "Roof notes");
                        Ui.Click(group, "buttonOK");
                    },
                    form => Ui.Click(form, "buttonNewKeynote"),
                    keynote =>
                    {
                        Ui.Type(keynote, "textBoxKey", "R1");
                        Ui.Type(keynote, "textBoxNote", "Tile");
                        Ui.Click(keynote, "buttonOK");
                    },
                    form =>
                    {
                        // A right-clicked keynote outside the selection becomes the selection, once, so its own menu opens.
                        Ui.RightClick(Tree(form), Node(form, "W1"));
                        Assert.Equal(new[] { Node(form, "W1") }, Tree(form).SelectedNodes.Cast<TreeNode>());
                        // Copying W1 three times gives W3, W4 and W5, numbering past the existing
                        // W2; the check on keys above W2 in group 1 reads them back.
                        Tree(form).RaiseKeynoteCopySeriesEvent();
                    },
                    copies =>
                    {
                        Ui.Find<NumericUpDown>(copies, "numericUpDown").Value = 3;
                        Ui.Click(copies, "buttonOK");
                    },
                    form =>
                    {
                        Select(form, "W2");
                        Ui.Click(form, "buttonEdit");
                    },
                    keynote =>
                    {
                        Ui.Type(keynote, "textBoxNote", "Stud, edited");
                        Ui.Click(keynote, "buttonOK");
                    },
                    form =>
                    {
                        Select(form, "I1");
                        // I1 is cut and pasted onto the A1 node. Because that node stands for the
                        // A1 group, I1 lands in group 2 next to A1, which empties Inner before it
                        // is deleted.
                        Tree(form).RaiseCutEvent();
                        Select(form, "A1");
                        Tree(form).RaisePasteEvent();
                        Select(form, "Inner");
                        Ui.Click(form, "buttonDelete");
                    },
                    Ui.Answer(DialogResult.Yes),
                    form =>
                    {
                        // Editing the root opens the fingerprint form rather than a group or
                        // keynote form.
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        Ui.Click(form, "buttonEdit");
                    },
                    fingerprint =>
                    {
                        Ui.Type(fingerprint, "textBoxDisplayName", "Office keynotes");
                        Ui.Click(fingerprint, "buttonOK");
                    },
                    form =>
                    {
                        // Save writes the edits before Cancel closes the dialog, so no prompt
                        // follows.
                        Ui.Click(form, "buttonSave");
                        Ui.Click(form, "buttonCancel");
                    });
                Assert.Equal("Office keynotes", file.Scalar("SELECT DisplayName FROM Fingerprint"));
                Assert.Equal("Roof notes", file.Scalar("SELECT Description FROM KeynoteGroups WHERE Name = 'Roofs'"));
                Assert.Equal("W3,W4,W5", file.Scalar("SELECT group_concat(Key) FROM (SELECT Key FROM Keynotes WHERE ParentGroupId = 1 AND Key > 'W2' ORDER BY Key)"));
                Assert.Equal("Stud, edited", file.Scalar("SELECT Note FROM Keynotes WHERE Key = 'W2'"));
                Assert.Equal("R1", file.Scalar("SELECT group_concat(k.Key) FROM Keynotes k JOIN KeynoteGroups g ON g.Id = k.ParentGroupId WHERE g.Name = 'Roofs'"));
                Assert.Equal("A1,I1", file.Scalar("SELECT group_concat(Key) FROM (SELECT Key FROM Keynotes WHERE ParentGroupId = 2 ORDER BY Key)"));
                Assert.Equal(0, Count(file, "SELECT count(*) FROM KeynoteGroups WHERE Name = 'Inner'"));
            }
        }

        [Fact]
        public void K6_edits_in_the_filtered_tree_are_kept_or_dropped_as_answered_on_close_and_a_read_only_file_offers_no_editor()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var dialog = new AecKeynoteDialog(file.Path_, "W1", Dbs(file.Path_));
                Ui.Run(dialog.ShowDialog,
                    form =>
                    {
                        Ui.Click(form, "buttonDialogMode");
                        // With the tree filtered to W, W1 is cut and pasted onto the root, making
                        // it a top-level node, and W3 is added under Walls.
                        Ui.Filter(form, "textBoxFilter", "W");
                        Select(form, "W1");
                        Tree(form).RaiseCutEvent();
                        Tree(form).SelectedNode = Tree(form).Nodes[0];
                        Tree(form).RaisePasteEvent();
                        Assert.Same(Tree(form).Nodes[0], Node(form, "W1").Parent);
                        Select(form, "Walls");
                        Ui.Click(form, "buttonNewKeynote");
                    },
                    keynote =>
                    {
                        Ui.Type(keynote, "textBoxKey", "W3");
                        Ui.Click(keynote, "buttonOK");
                    },
                    form => Ui.Click(form, "buttonCancel"),
                    Ui.Answer(DialogResult.Cancel),
                    form =>
                    {
                        // Answering Cancel to the close prompt keeps the dialog open with its
                        // edits.
                        Assert.True(form.Visible);
                        Ui.Click(form, "buttonCancel");
                    },
                    Ui.Answer(DialogResult.No));
                // The second close is answered No, which drops both edits: W1 is still in group 1
                // and W3 was never written.
                Assert.Equal(1, Count(file, "SELECT count(*) FROM Keynotes WHERE Key = 'W1' AND ParentGroupId = 1"));
                Assert.Equal(0, Count(file, "SELECT count(*) FROM Keynotes WHERE Key = 'W3'"));

                File.SetAttributes(file.Path_, FileAttributes.ReadOnly);
                var readOnly = new AecKeynoteDialog(file.Path_, "W1", Dbs(file.Path_));
                Ui.Run(readOnly.ShowDialog, form =>
                {
                    // Once the file is marked read-only, the editor mode button is disabled.
                    Assert.False(Ui.Find<Button>(form, "buttonDialogMode").Enabled);
                    Ui.Click(form, "buttonCancel");
                });
            }
        }
    }
}
