/*
 * Handles the edit commands raised by a keynote tree control. Once SetKeynoteTreeEditEventHandlers
 * subscribes this class to the tree's add, edit, delete and copy-series events, each handler works
 * the same way. It reads the tree's current selection, points the shared input-data manager at the
 * tree's DataGraph, lets that manager gather the change, and then writes the result back into the
 * tree and resets the selection. Editing the root node edits the database fingerprint instead and
 * raises figerprintDataChanged. Deletes are confirmed through a message box parented to the
 * supplied window.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;


namespace Autodesk.ADT.AecDtlDbUI.Keynotes
{
	////////////////////////////////////////////////////////////////////
	/// This class is responsible for registering the event handlers and handling
	/// the events related to editing the keynote tree.
	/// This protects some of the innards of KeynoteEditorForm from unnecessarily
	/// being exposed.
	////////////////////////////////////////////////////////////////////
	internal class KeynoteEditEventSink
	{
		/// <summary>
		/// The tree whose events are handled here; its selection drives every handler.
		/// </summary>
		private KeynoteTreeControl treeView;
		/// <summary>
		/// The fingerprint shown when the root node is edited; it can be replaced through the
		/// set-only Fingerprint property.
		/// </summary>
		private DtlDbFingerprint fingerprint;
		private IWin32Window parentWindow;

		/// <summary>
		/// Raised after the fingerprint dialog closes, whatever result the dialog returned.
		/// </summary>
		public event FingerprintDataChangedEventHandler figerprintDataChanged;

		/// <summary>
		/// One manager is reused for every edit, and each handler first assigns it the tree's
		/// DataGraph before calling it.
		/// </summary>
		private KeynoteEditorInputDataManager inputDataManager = new KeynoteEditorInputDataManager();

		public KeynoteEditEventSink(IWin32Window _parentWindow, KeynoteTreeControl _treeView, DtlDbFingerprint _fingerprint)
		{
			treeView = _treeView;
			fingerprint = _fingerprint;
			parentWindow = _parentWindow;
		}

		public DtlDbFingerprint Fingerprint
		{
			set { fingerprint = value; }
		}

////////////////////////////////////////////////////////////////////
/// These methods are event handlers. They are subscribed to by KeynoteTreeControl,
/// which means their implementations are here are responsible for handling their events.
////////////////////////////////////////////////////////////////////
		public bool SetKeynoteTreeEditEventHandlers()
		{
			// Call this only once: every call adds another subscription, so a second call would
			// run each handler twice per event.
			treeView.AddGroup += new DtlTreeCtrlEventHandler(AddKeynoteGroup);
			treeView.AddLeaf += new DtlTreeCtrlEventHandler(AddKeynote);
			treeView.EditSelectedNode += new DtlTreeCtrlEventHandler(EditNodeEventHandler);
		    treeView.DeleteSelectedNodes += new DtlTreeCtrlMultiSelectEventHandler(DeleteTreeNodesEventHandler);
			treeView.CopySeries += new KeynoteTreeNodeDropEventHandler(CopySeries);
			return true;
		}
		private void EditNodeEventHandler(TreeNode treeNode)
		{
			// The root node stands for the database itself, so editing it opens the fingerprint
			// dialog instead of a keynote or group editor.
			if (treeView.IsRootNode(treeNode))
			{
				EditFingerprint();
				return;
			}

			// A node that is neither a group nor a keynote is ignored.
			if (treeView.IsGroup(treeNode))
				EditKeynoteGroup(treeNode);
			else if (treeView.IsKeynote(treeNode))
				EditKeynote(treeNode);
		}

		public void EditKeynoteGroup(TreeNode treeNode)
		{
			// Works from the tree's SelectedNode, not from the treeNode argument, and returns
			// quietly when the selection is not a group node.
			KeynoteGroupTreeNode keynoteGroupTreeNode = treeView.SelectedNode as KeynoteGroupTreeNode;
			if (ReferenceEquals(keynoteGroupTreeNode, null))
				return;

			inputDataManager.DataGraph = treeView.DataGraph;
			// A null result means there is nothing to apply, so the tree is left as it is.
			KeynoteGroup modifiedKeynoteGroup = inputDataManager.EditKeynoteGroup(keynoteGroupTreeNode.KeynoteGroup);
			if (modifiedKeynoteGroup != null)
				treeView.ModifyCurrentKeynoteGroup(modifiedKeynoteGroup);
		}

		public void EditKeynote(TreeNode treeNode)
		{
			// As with groups, the current selection is used, and anything other than a keynote
			// node is ignored.
			KeynoteTreeNode keynoteTreeNode = treeView.SelectedNode as KeynoteTreeNode;
			if (ReferenceEquals(keynoteTreeNode, null))
				return;

			inputDataManager.DataGraph = treeView.DataGraph;
			Keynote modifiedKeynote = inputDataManager.EditKeynote(keynoteTreeNode.Keynote);
			if (modifiedKeynote != null)
				treeView.ModifyCurrentKeynote(modifiedKeynote);
		}

		public void AddKeynote(TreeNode treeNode)
		{
			// The selection may be a group or a keynote; in either case its data object is passed
			// in as the context for the new keynote.
			DtlTreeNodeBase dtlTreeNodeBase = treeView.SelectedNode as DtlTreeNodeBase;
			if (ReferenceEquals(dtlTreeNodeBase, null))
				return;

			inputDataManager.DataGraph = treeView.DataGraph;
			Keynote newKeynote = inputDataManager.AddKeynote(dtlTreeNodeBase.DataGraphNode.TaggedObject);
			if (newKeynote != null)
			{
				KeynoteGroupTreeNode parentKeynoteGroupTreeNode = null;

				// The new keynote goes under the selected group, or under the parent of a selected
				// keynote. The cast requires that parent to be a group node and throws if it is
				// not.
				if (dtlTreeNodeBase is KeynoteGroupTreeNode)
					parentKeynoteGroupTreeNode = (KeynoteGroupTreeNode)dtlTreeNodeBase;
				 else
					parentKeynoteGroupTreeNode = (KeynoteGroupTreeNode)dtlTreeNodeBase.Parent;

				TreeNode newTreeNode = treeView.AddNewNode(parentKeynoteGroupTreeNode, newKeynote);
				if (newTreeNode != null)
				{
					// The selection is reset to just the new node, so the multi-select list
					// matches the single SelectedNode.
					treeView.SelectedNode = newTreeNode;
					treeView.SelectedNodes.Clear();
					treeView.SelectedNodes.Add(newTreeNode);
				}
			}
		}

		public void AddKeynoteGroup(TreeNode treeNode)
		{
			DtlTreeNodeBase dtlTreeNodeBase = treeView.SelectedNode as DtlTreeNodeBase;

			if (ReferenceEquals(dtlTreeNodeBase, null))
				return;

			inputDataManager.DataGraph = treeView.DataGraph;
			KeynoteGroup newKeynoteGroup = inputDataManager.AddKeynoteGroup(dtlTreeNodeBase.DataGraphNode.TaggedObject);
			if (newKeynoteGroup != null)
			{
				KeynoteGroupTreeNode parentKeynoteGroupTreeNode = null;

				if (dtlTreeNodeBase is KeynoteGroupTreeNode)
					parentKeynoteGroupTreeNode = (KeynoteGroupTreeNode)dtlTreeNodeBase;
				else
					parentKeynoteGroupTreeNode = (KeynoteGroupTreeNode)dtlTreeNodeBase.Parent;

				TreeNode newTreeNode = treeView.AddNewNode(parentKeynoteGroupTreeNode, newKeynoteGroup);
				if (newTreeNode != null)
				{
					treeView.SelectedNode = newTreeNode;
					// HighlightSelectedNodes(false) is called on the old list before it is
					// cleared; AddKeynote does not make this call.
					treeView.HighlightSelectedNodes(false);
					treeView.SelectedNodes.Clear();
					treeView.SelectedNodes.Add(newTreeNode);
				}
			}
		}

		public void DeleteTreeNodesEventHandler()
		{
			ArrayList selectedNodes = treeView.SelectedNodes;
			if (selectedNodes == null)
				return;

			// With no multi-selection, the single SelectedNode is used; with neither, nothing is
			// deleted.
			if (selectedNodes.Count == 0)
			{
				if (treeView.SelectedNode != null)
					selectedNodes.Add(treeView.SelectedNode);
				else
					return;
			}

			//Don't delete the database. 
			if (selectedNodes.Count == 1 && treeView.IsRootNode(selectedNodes[0] as TreeNode))
				return;

			// Caption and body hold the keys passed to KeynoteMessageBox together with one token.
			// For a single item the token is the node's text, and for several items it is the item
			// count.
			string strMessageBody = null;
			string strMessageCaption = null;
			string[] strTokens = new string[1];

			if (selectedNodes.Count == 1)
			{
				TreeNode treeNode = selectedNodes[0] as TreeNode;
				if (treeNode != null)
				{
					strTokens[0] = treeNode.Text;

					// A single node that is neither a keynote nor a group stops the delete before
					// any prompt appears.
					if (treeView.IsKeynote(treeNode))
					{
						strMessageCaption = "ConfirmDeleteKeynoteCaption";
						strMessageBody = "ConfirmDeleteKeynote";
					}
					else if (treeView.IsGroup(treeNode))
					{
						strMessageCaption = "ConfirmDeleteKeynoteGroupCaption";
						strMessageBody = "ConfirmDeleteKeynoteGroup";
					}
					else
					{
						return;
					}
				}
			}
			else
			{
				// Several items share one message and leave the caption null. The single-root
				// check above does not apply here, so every listed node reaches DeleteNode.
				strMessageBody = "ConfirmDeleteMultipleItems";
				strTokens[0] = treeView.SelectedNodes.Count.ToString();
			}

			KeynoteMessageBox keynoteMessageBox = new KeynoteMessageBox();
			// Nothing is deleted unless the answer is Yes.
			DialogResult dialogResult = keynoteMessageBox.ShowMessageBox(parentWindow, strMessageCaption, strMessageBody, strTokens, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				try
				{
					// A copy: the tree's selection moves on to a neighbour as each node goes.
					foreach (object obj in selectedNodes.ToArray())
					{
						TreeNode treeNode = (TreeNode)obj;
						treeView.DeleteNode(treeNode);
					}
					// After the deletes, the multi-selection is rebuilt from whatever node the
					// tree now reports as SelectedNode.
					treeView.SelectedNodes.Clear();

					if (treeView.SelectedNode != null)
						treeView.SelectedNodes.Add(treeView.SelectedNode);
				}
				catch(System.SystemException )
				{
					//if we bubble this up we can throw seh exceptions in autocad
				}
			}
		}

		public void EditFingerprint()
		{
			using KeynoteDbFingerprintEditForm dlg = new KeynoteDbFingerprintEditForm();
			dlg.Fingerprint = fingerprint;
			 
			// The dialog result is not checked, so the root text is refreshed and
			// figerprintDataChanged is raised whether the user clicked OK or cancelled.
			dlg.ShowDialog();
			treeView.SetRootNodeText(fingerprint.DisplayName);
			if (figerprintDataChanged != null)
				figerprintDataChanged(dlg.Fingerprint);
		}

		public void CopySeries(KeynoteTreeNode keynoteTreeNode, KeynoteGroupTreeNode targetKeynoteGroupTreeNode)
		{
			// Both the source keynote and the target group are required; without either, no prompt
			// is shown and nothing is copied.
			if (keynoteTreeNode == null || targetKeynoteGroupTreeNode == null)
				return;

			// get the keynote's key and split it by number and text: Trim the text repeatedly 
			// until you reach a valid number: append the text and number to a string, and increment the number
			string originalKey = keynoteTreeNode.Keynote.Key;
			// New ids start one past the highest leaf id in the graph and increase by one for each
			// keynote actually created.
			int nextId = treeView.DataGraph.GetMaxLeafID() + 1;

			using CopySeriesForm form = new CopySeriesForm();
			DialogResult result = form.ShowDialog();
	
			if (result == DialogResult.OK)
			{
				// num stays at 1 for a key that has no trailing digits.
				int num = 1;
				int length = originalKey.Length;
				int i = length - 1;
				// Scans backwards to the last non-digit character; i ends at its index, or at -1
				// if the whole key is digits.
				for (; i >= 0; i--)
				{
					if (!Char.IsDigit(originalKey, i))
						break;
				}

				if (i < length - 1)
				{
					// For example, key "A10" gives i = 0, number "10", num = 11 and remainder "A",
					// so the copies are A11, A12 and so on. Key "AB" gives copies AB1, AB2.
					// Leading zeros are lost, so "A09" continues with A10, and a digit run too
					// large for an int makes Convert.ToInt32 throw.
					string number = originalKey.Substring(i + 1);
				    num = Convert.ToInt32(number) + 1;
				}

				string remainder = originalKey.Substring(0, i + 1);
				int numCopies = form.NumberOfCopies;

				// copy advances only when a key is free, so keys that already exist are skipped
				// until numCopies new keys are used. For example, from A10 with A12 taken and two
				// copies requested, A11 and A13 are created.
				for (int copy = 1; copy <= numCopies; )
				{
					string newKey = remainder + num.ToString();

					DataGraphLeafNode existingDataGraphLeafNode = treeView.DataGraph.FindLeafNode(newKey);
					if (existingDataGraphLeafNode == null)
					{
						//Create a new Keynote class instance
						Keynote keynote = new Keynote();
						keynote.Id = nextId;
						keynote.Key = newKey;
						// A copy gets only the new key, id and parent group; its note is left
						// empty and is not copied from the source keynote.
						keynote.Note = String.Empty; 
						keynote.ParentGroupId = targetKeynoteGroupTreeNode.ID;

						// add to treeview
						TreeNode newTreeNode = treeView.AddNewNode(targetKeynoteGroupTreeNode, keynote);
						if (newTreeNode != null)
							treeView.SelectedNode = newTreeNode;

						copy++;
						nextId++;
					}

					num++;
				}
			}
		}
	}
}
