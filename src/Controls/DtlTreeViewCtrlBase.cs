/*
 * Tree view that adds multiple selection on top of the single native selection. It keeps its own
 * list of selected nodes and paints them in the system highlight colours. OnAfterSelect uses how
 * the node was selected and which modifier key is down to replace the list, fill it with a range
 * of visible leaves (Shift), or toggle one node (Control). OnMouseDown handles clicks on nodes
 * already selected, which raise no new native selection, and can ask OnBeforeSelect to cancel one
 * selection. Highlights are cleared from the old list before it changes and repainted afterwards;
 * callers read the chosen data through GetSelectedLeafNodes.
 */
namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using System.Windows.Forms;
    using Autodesk.ADT.AecDtlDbLib.Data;
    using System.Collections;
    using System.Drawing;

    // Class to allow single or multiple selections
    internal abstract class DtlTreeViewCtrlBase : DtlTreeCtrlBase
    {
        /// <summary>
        /// When false, the list holds only the current node, and SelectedNodes and
        /// GetSelectedLeafNodes return null.
        /// </summary>
        bool allowMultipleSelection;
        /// <summary>
        /// Selected nodes in the order they were added; group and leaf nodes may both appear.
        /// </summary>
        readonly ArrayList selectedNodes = [];
        /// <summary>
        /// Anchor for Shift ranges; it becomes the last node selected by most paths through
        /// OnAfterSelect.
        /// </summary>
        TreeNode lastSelectedNode;
        /// <summary>
        /// One-shot flag: OnMouseDown sets it, and OnBeforeSelect refuses the next native selection
        /// and clears it.
        /// </summary>
        bool cancelSelection;

        public DtlTreeViewCtrlBase() : base()
        {
            InitControl();
        }

        public bool AllowMultipleSelection
        {
            get { return allowMultipleSelection; }
            set { allowMultipleSelection = value; if (!allowMultipleSelection) selectedNodes.Clear(); }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers change the
        /// control's selection.
        /// </summary>
        public ArrayList SelectedNodes
        {
            get
            {
                if (!AllowMultipleSelection)
                    return null;
                return selectedNodes;
            }
        }

        /// <summary>
        /// The base handler runs first; after that, only the first selection following a set flag
        /// is cancelled, and normal selection resumes.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (cancelSelection)
            {
                e.Cancel = true;
                cancelSelection = false;
            }
        }

        /// <summary>
        /// Only left clicks in multi-select mode are handled. With exactly one node selected it
        /// returns at once, since clicking another node raises a native selection for
        /// OnAfterSelect.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;

            if (AllowMultipleSelection && SelectedNode != null)
            {
                // another mechanism will take care of selection
                if (selectedNodes.Count == 1)
                    return;

                // tn is null when the click misses every node; neither test below then matches,
                // since SelectedNode is known to be non-null.
                TreeNode tn = this.GetNodeAt(e.X, e.Y);
                if (tn == SelectedNode || selectedNodes.Contains(tn))
                {
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        // Unselect

                        HighlightSelectedNodes(false);

                        // All highlights are cleared before the removal and repainted after, so
                        // the removed node is left in plain colours.
                        selectedNodes.Remove(tn);

                        HighlightSelectedNodes(true);

                        // An empty selection, as after a range that held no leaves, leaves the
                        // focus where it is.
                        if (selectedNodes.Count > 0)
                        {
                            // set the focus on the last selected item
                            SelectedNode = selectedNodes[selectedNodes.Count - 1] as TreeNode;

                            // cancel the next selection because of the OnAfterSelect
                            cancelSelection = true;
                        }
                    }
                    else
                    {
                        // Unselect all the others
                        HighlightSelectedNodes(false);

                        // A plain click on a selected node keeps only that node in the list.
                        selectedNodes.Clear();

                        selectedNodes.Add(tn);
                    }
                }
            }
        }

        // Called when a new node is selected
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);

            // In single-selection mode the list just mirrors the native node; the old custom
            // highlight is cleared and the native highlight shows the choice.
            if (!AllowMultipleSelection) // single selection
            {
                HighlightSelectedNodes(false);

                selectedNodes.Clear();
                selectedNodes.Add(e.Node);
                lastSelectedNode = e.Node;
                return;
            }

            // Programmatic selection (SelectedNode set in code) moves the range anchor; a node the
            // list does not hold, as after the tree is rebuilt, becomes the whole selection.
            if (e.Action == TreeViewAction.Unknown)
            {
                if (!selectedNodes.Contains(e.Node))
                {
                    HighlightSelectedNodes(false);
                    selectedNodes.Clear();
                    selectedNodes.Add(e.Node);
                }
                lastSelectedNode = e.Node;
                return;
            }

            // Keyboard moves and plain clicks replace the selection and move the anchor. Shift and
            // Control held together also land here, since ModifierKeys then equals neither key
            // alone.
            if (e.Action == TreeViewAction.ByKeyboard || ((ModifierKeys != Keys.Shift) && (ModifierKeys != Keys.Control)))
            {
                // unselect all the others
                HighlightSelectedNodes(false);

                selectedNodes.Clear();
                selectedNodes.Add(e.Node);
                lastSelectedNode = e.Node;
                return;
            }
            else if (ModifierKeys == Keys.Shift)
            {
                // With no anchor yet, a Shift-click leaves the list unchanged and only makes this
                // node the anchor.
                if (lastSelectedNode != null)
                {
                    HighlightSelectedNodes(false);

                    selectedNodes.Clear();

                    // Example: anchor leaf B, Shift-click on leaf E below it. SelectRange meets B,
                    // then adds B, C, D and E, skipping group nodes. Clicking upward swaps the two
                    // ends, so the same leaves are added.
                    TreeNode firstNode = lastSelectedNode;
                    TreeNode secondNode = e.Node;

                    // Walks the visible tree in order, so the range can run upward or downward and
                    // only reaches into expanded groups. An anchor the walk never meets, in a
                    // collapsed group or gone from the tree, leaves the clicked node alone.
                    if (!SelectRange(null, ref firstNode, ref secondNode))
                    {
                        selectedNodes.Clear();
                        selectedNodes.Add(e.Node);
                    }
                }
            }
            else if (ModifierKeys == Keys.Control)
            {
                // Control-click on a node that is already selected removes it; the remaining nodes
                // are repainted at the end.
                if (selectedNodes.Contains(e.Node))
                {
                    HighlightSelectedNodes(false);

                    selectedNodes.Remove(e.Node);
                }
                else
                {
                    // Add tag to selected nodes
                    ArrayList removedNodes = AddNodeToSelection(e.Node);
                    // The nodes AddNodeToSelection dropped are painted plain here, before the
                    // final pass repaints the list.
                    if (null != removedNodes)
                        HighlightNodes(false, removedNodes);
                }
            }

            // Every Shift and Control path ends here: the clicked node becomes the anchor, and the
            // whole list is painted.
            lastSelectedNode = e.Node;
            HighlightSelectedNodes(true);
        }

        /// <summary>
        /// Paints one node in the highlight colours or in the control's own colours. Returns false,
        /// changing nothing, when the tree is empty or node is null.
        /// </summary>
        internal bool HighlightNode(bool bHighlight, TreeNode node)
        {
            if (Nodes.Count == 0 || node == null)
                return false;

            Color backColor, foreColor;

            if (bHighlight)
            {
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
            }
            else
            {
                backColor = BackColor;
                foreColor = ForeColor;
            }

            node.BackColor = backColor;
            node.ForeColor = foreColor;

            return true;
        }

        /// <summary>
        /// Used in pairs, to clear the old highlight before the list changes and to repaint it
        /// afterwards.
        /// </summary>
        internal void HighlightSelectedNodes(bool bHighlight)
        {
            if (Nodes.Count == 0 || selectedNodes.Count == 0)
                return;

            HighlightNodes(bHighlight, selectedNodes);
        }

        /// <summary>
        /// Returns the LeafObject of each selected leaf in selection order, skipping group nodes
        /// and leaves without an object. Returns null when multi-select is off or nothing is
        /// selected, and an empty list when only groups are selected.
        /// </summary>
        internal ArrayList GetSelectedLeafNodes()
        {
            if (!AllowMultipleSelection)
                return null;

            if (selectedNodes.Count == 0)
                return null;

            ArrayList selectedLeafObjs = [];
            for (int iNode = 0; iNode < selectedNodes.Count; iNode++)
            {
                if (selectedNodes[iNode] is not DtlLeafTreeNode leafNode)
                    continue;

                LeafObject leaf = leafNode.LeafObject;
                if (leaf == null)
                    continue;

                selectedLeafObjs.Add(leaf);
            }

            return selectedLeafObjs;
        }

        /// <summary>
        /// HideSelection false keeps the native selected node shown when the control loses focus;
        /// nodes are not sorted, so they stay in the order they were added.
        /// </summary>
        void InitControl()
        {
            HideSelection = false;
            Sorted = false;
        }

        /// <summary>
        /// Entries that are not TreeNodes are skipped; nothing happens if the tree or the list is
        /// empty.
        /// </summary>
        void HighlightNodes(bool bHighlight, ArrayList _selectedNodes)
        {
            if (Nodes.Count == 0 || _selectedNodes == null || _selectedNodes.Count == 0)
                return;

            Color backColor, foreColor;

            if (bHighlight)
            {
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
            }
            else
            {
                backColor = BackColor;
                foreColor = ForeColor;
            }

            for (int iNode = 0; iNode < _selectedNodes.Count; iNode++)
            {
                if (_selectedNodes[iNode] is not TreeNode node)
                    continue;

                node.BackColor = backColor;
                node.ForeColor = foreColor;
            }
        }

        /// <summary>
        /// Adds a node for Control-click without keeping a node selected together with a related
        /// one. Example: A is a root group, with A1 and A2 selected under it. Control-clicking A
        /// clears everything and selects A. A later Control-click on A3 under A removes A, its
        /// nearest selected ancestor. Returns the dropped nodes, or null if the node was already
        /// selected or multi-select is off.
        /// </summary>
        ArrayList AddNodeToSelection(TreeNode newNode)
        {
            if (!allowMultipleSelection)
                return null;
            if (selectedNodes.Contains(newNode))
                return null;

            ArrayList tobeRemoved = [];
            // A top-level node replaces every current selection, whether related to it or not.
            if (newNode.Parent == null)
            {
                tobeRemoved.AddRange(selectedNodes);
                selectedNodes.Clear();
            }
            else
            {
                foreach (TreeNode node in selectedNodes)
                {
                    TreeNode pNode = node.Parent;
                    while (pNode != null)
                    {
                        if (pNode == newNode)
                        {
                            tobeRemoved.Add(node);
                            break;
                        }
                        else
                            pNode = pNode.Parent;
                    }
                }

                foreach (TreeNode node in tobeRemoved)
                    selectedNodes.Remove(node);

                // The ancestor search runs only when no descendants were dropped, and it removes
                // only the nearest selected ancestor.
                if (tobeRemoved.Count == 0)
                {
                    TreeNode pNode = newNode.Parent;
                    while (pNode != null)
                    {
                        if (selectedNodes.Contains(pNode))
                        {
                            tobeRemoved.Add(pNode);
                            selectedNodes.Remove(pNode);
                            break;
                        }
                        else
                            pNode = pNode.Parent;
                    }
                }
            }

            selectedNodes.Add(newNode);

            return tobeRemoved;
        }

        /// <summary>
        /// Walks nodes in display order, descending only into expanded groups. tn1 is the anchor
        /// and tn2 the clicked node. Whichever is met first clears tn1, and if it was tn2, tn2
        /// takes the anchor as the far end. From then on each leaf is added until the far end is
        /// reached, which returns true through every level of recursion. Group nodes themselves are
        /// never added.
        /// </summary>
        bool SelectRange(DtlGroupTreeNode parentNode, ref TreeNode tn1, ref TreeNode tn2)
        {
            TreeNodeCollection siblings = parentNode == null ? Nodes : parentNode.Nodes;

            for (int iNode = 0; iNode < siblings.Count; iNode++)
            {
                TreeNode node = siblings[iNode];

                if (node is DtlGroupTreeNode groupNode)
                {
                    if (tn1 == null)
                    {
                        if (node == tn2)
                        {
                            tn2 = null;
                            return true;
                        }
                    }
                    else if (node == tn1)
                    {
                        tn1 = null;
                    }
                    else if (node == tn2)
                    {
                        tn2 = tn1;
                        tn1 = null;
                    }

                    // Collapsed groups are not entered, so an end hidden inside one is never met
                    // and the range is not closed there.
                    if (node.IsExpanded)
                    {
                        if (SelectRange(groupNode, ref tn1, ref tn2))
                            return true;
                    }
                }
                else if (node is DtlLeafTreeNode leafNode)
                {
                    if (tn1 == null)
                    {
                        selectedNodes.Add(leafNode);

                        if (node == tn2)
                        {
                            tn2 = null;
                            return true;
                        }
                    }
                    else if (node == tn1)
                    {
                        tn1 = null;
                        selectedNodes.Add(leafNode);
                    }
                    else if (node == tn2)
                    {
                        tn2 = tn1;
                        tn1 = null;
                        selectedNodes.Add(leafNode);
                    }

                }
            }
            return false;
        }
    }
}
