using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Xunit;

namespace AecDtlDb.Tests
{
    /// <summary>
    /// Drives modal dialogs as a user would: each step acts on the newest open form once it is
    /// shown, in order. A step that opens another dialog blocks until a later step closes it.
    /// </summary>
    static class Ui
    {
        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public static void Click(Form form, string button) => Find<Button>(form, button).PerformClick();

        public static void Type(Form form, string textBox, string text) => Find<Control>(form, textBox).Text = text;

        /// <summary> Every node of a tree, depth first. </summary>
        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary> The name of the object a tree node stands for. </summary>
        public static string Name(TreeNode node) => ((DtlTreeNodeBase)node).DataGraphNode.TaggedObject.LookupName;

        /// <summary> The first node of that name: a group before the stub keynote in it. </summary>
        public static TreeNode Node(TreeView tree, string name) => Nodes(tree.Nodes).First(n => Name(n) == name);

        /// <summary> Selects a node as a click does: it becomes the selection, alone. </summary>
        public static void Select(DtlTreeViewCtrlBase tree, string name)
        {
            TreeNode node = Node(tree, name);
            tree.SelectedNode = node;
            tree.SelectedNodes?.Clear();
            tree.SelectedNodes?.Add(node);
        }

        /// <summary> Presses the right mouse button on a node, as before its menu opens. </summary>
        public static void RightClick(TreeView tree, TreeNode node)
        {
            node.EnsureVisible();
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0) });
        }

        /// <summary> Types a filter and applies it as Enter does. </summary>
        public static void Filter(Form form, string textBox, string text)
        {
            FilterTextBox filter = Find<FilterTextBox>(form, textBox);
            filter.Text = text;
            filter.filterChanged(filter.Text);
        }

        /// <summary> Picks a combo box entry as the user does, so the control's commit handling runs. </summary>
        public static void Commit(ComboBox comboBox, int index)
        {
            comboBox.SelectedIndex = index;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(comboBox, new object[] { EventArgs.Empty });
        }

        /// <summary> Answers a file dialog with the given path. </summary>
        public static Action<Form> ChooseFile(string path) => form =>
        {
            form.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            form.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        };

        /// <summary> Answers a message box, or any dialog, with the given result. </summary>
        public static Action<Form> Answer(DialogResult result) => form => form.DialogResult = result;

        public static void Run(Func<DialogResult> show, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            Exception failure = null;
            Stopwatch idle = Stopwatch.StartNew();
            using (Timer timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    Form newest = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (newest == null)
                        return;
                    if (queue.Count == 0 || failure != null)
                    {
                        // Nothing left to do but a dialog stays open: give up instead of hanging.
                        if (idle.Elapsed.TotalSeconds > 10)
                        {
                            failure = failure ?? new Exception($"{newest.Name} \"{newest.Text}\" was left open");
                            newest.DialogResult = DialogResult.Abort;
                        }
                        return;
                    }
                    idle.Restart();
                    Action<Form> step = queue.Dequeue();
                    // Run from the message loop, not in the tick: the timer does not tick again
                    // inside its own handler, so a dialog the step opens could not be answered.
                    newest.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            step(newest);
                        }
                        catch (Exception ex)
                        {
                            failure = failure ?? ex;
                        }
                        idle.Restart();
                    }));
                };
                timer.Start();
                show();
            }
            if (failure != null)
                throw new Exception("A step failed", failure);
            Assert.Empty(queue);
        }
    }
}
