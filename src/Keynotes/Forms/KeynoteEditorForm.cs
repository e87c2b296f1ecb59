using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
	/// <summary>
	/// The keynote editor window: a keynote tree always in editor mode, over the database picked in
	/// the combo box. New makes a database from the embedded template, the combo's browse item opens
	/// one, and Save writes the tree's changes.
	/// </summary>
	internal class KeynoteEditorForm : DtlKeynoteDialogBase
	{
		private readonly StringCollection databaseList = new StringCollection();
		private string databaseName = string.Empty;
		private DtlDbFingerprint fingerprint;
		private KeynoteEditEventSink editEventSink;

		private IContainer components;
		private Label labelKeynoteDatabase;
		private DBSelectionComboBox comboBoxCurrentDatabase;
		private KeynoteTreeControl treeViewKeynoteTree;
		private DtlButton buttonNew;
		private DtlButton buttonSave;
		private DtlButton buttonClose;

		public KeynoteEditorForm()
		{
			InitializeComponent();
			KeynoteStringResourceManager resourceManager = new KeynoteStringResourceManager();
			Text = resourceManager.GetString("KeynoteEditorKeynoteEditorApplicationName");
			comboBoxCurrentDatabase.BrowseString = resourceManager.GetString("BrowseForDatabase");
			comboBoxCurrentDatabase.Init(databaseList, string.Empty, addBrowseItem: true);
			editEventSink = new KeynoteEditEventSink(this, treeViewKeynoteTree, null);
			editEventSink.SetKeynoteTreeEditEventHandlers();
			editEventSink.figerprintDataChanged += OnFingerprintDataChanged;
			buttonNew.Click += buttonNew_Click;
			buttonClose.Click += (sender, e) => Close();
			buttonSave.Click += buttonSave_Click;
			comboBoxCurrentDatabase.dataBaseChanged += OnDataBaseChanged;
		}

		/// <summary>
		/// Writes the tree's changes and the fingerprint to the open database, then reloads the tree
		/// so the changes are no longer pending. The selected object stays selected.
		/// </summary>
		internal static bool ProcessSaveOperation(KeynoteTreeControl tree, KeynoteDbManager db, DtlDbFingerprint fingerprint)
		{
			DataTreeOutputDataCache modifiedData = tree.GetModifiedData();
			if (modifiedData != null && !modifiedData.IsEmpty && !db.SubmitDataTreeChangesToDatabase(modifiedData))
				return false;
			if (fingerprint != null)
				new FingerprintDataManager(db).UpdateFingerprintInfo(fingerprint);
			DtlObject selected = (tree.SelectedNode as DtlTreeNodeBase)?.DataGraphNode.TaggedObject;
			System.Collections.ArrayList expandedNodes = tree.GetExpandedNodes();
			tree.ResetData(db.PrepareInputDataCache());
			tree.ResetTree(null, selected);
			tree.ExpandNodes(expandedNodes);
			if (fingerprint != null)
				tree.SetRootNodeText(fingerprint.DisplayName);
			return true;
		}

		/// <summary> Opens a database: it joins the combo's list and becomes the current one. </summary>
		internal void OpenDatabase(string path)
		{
			if (!databaseList.Contains(path))
				databaseList.Add(path);
			comboBoxCurrentDatabase.Items.Clear();
			comboBoxCurrentDatabase.Init(databaseList, path, addBrowseItem: true);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (AskToSave(cancelable: true) == SaveDataAction.Cancel)
				e.Cancel = true;
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			string path = KeynoteUIUtilityClass.NewKeynoteDatabaseLocationDialog();
			if (path == null)
				return;
			if (File.Exists(path))
				File.Delete(path);
			string template = new KeynoteDatabaseTemplateResourceManager().GetString("AecKeynotes");
			using (Microsoft.Data.Sqlite.SqliteConnection connection = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={path};Pooling=False"))
			{
				connection.Open();
				using (Microsoft.Data.Sqlite.SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = template;
					command.ExecuteNonQuery();
				}
			}
			OpenDatabase(path);
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() != null)
			{
				ProcessSaveOperation(treeViewKeynoteTree, keynoteDbManager, fingerprint);
				keynoteDbManager.Disconnect();
			}
		}

		/// <summary>
		/// The browse item opens a database; another database is opened after the pending edits are
		/// offered for saving, and Cancel keeps the current one.
		/// </summary>
		private void OnDataBaseChanged(string newDataBase)
		{
			if (newDataBase == comboBoxCurrentDatabase.BrowseString)
			{
				string path = KeynoteUIUtilityClass.BrowseForDatabaseDialog();
				if (path != null)
					OpenDatabase(path);
				else
					comboBoxCurrentDatabase.SelectedIndex = databaseList.IndexOf(databaseName);
				return;
			}
			if (newDataBase.Equals(databaseName))
				return;
			if (AskToSave(cancelable: true) == SaveDataAction.Cancel)
			{
				comboBoxCurrentDatabase.SelectedIndex = databaseList.IndexOf(databaseName);
				return;
			}
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(newDataBase);
			if (keynoteDbManager.EstablishConnection() == null)
				return;
			databaseName = newDataBase;
			fingerprint = new FingerprintDataManager(keynoteDbManager).GetFingerprint(1);
			editEventSink.Fingerprint = fingerprint;
			bool readOnly = DataBaseAccessManagerBase.IsDbReadOnly(databaseName);
			treeViewKeynoteTree.EditorMode = true;
			treeViewKeynoteTree.AllowMultipleSelection = true;
			treeViewKeynoteTree.ReadOnly = readOnly;
			buttonSave.Enabled = !readOnly;
			treeViewKeynoteTree.SelectedNode = null;
			treeViewKeynoteTree.ResetData(keynoteDbManager.PrepareInputDataCache());
			treeViewKeynoteTree.ResetTree(null, null);
			treeViewKeynoteTree.SetRootNodeText(fingerprint.DisplayName);
			keynoteDbManager.Disconnect();
		}

		/// <summary> Offers the tree's pending edits for saving; DoNotSave drops them. </summary>
		private SaveDataAction AskToSave(bool cancelable)
		{
			DataTreeOutputDataCache modifiedData = treeViewKeynoteTree.GetModifiedData();
			if (modifiedData == null || modifiedData.IsEmpty)
				return SaveDataAction.Save;
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() == null)
				return SaveDataAction.Unknown;
			try
			{
				SaveDataAction action = new KeynoteMessageBox().AskToSaveUserData(this, databaseName, cancelable);
				if (action == SaveDataAction.Save && !ProcessSaveOperation(treeViewKeynoteTree, keynoteDbManager, fingerprint))
					return SaveDataAction.Cancel;
				return action;
			}
			finally
			{
				keynoteDbManager.Disconnect();
			}
		}

		private void OnFingerprintDataChanged(DtlDbFingerprint changedFingerprint)
		{
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() != null)
			{
				new FingerprintDataManager(keynoteDbManager).UpdateFingerprintInfo(changedFingerprint);
				keynoteDbManager.Disconnect();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KeynoteEditorForm));
			labelKeynoteDatabase = new Label();
			comboBoxCurrentDatabase = new DBSelectionComboBox();
			treeViewKeynoteTree = new KeynoteTreeControl();
			buttonNew = new DtlButton();
			buttonSave = new DtlButton();
			buttonClose = new DtlButton();
			SuspendLayout();
			resources.ApplyResources(labelKeynoteDatabase, "labelKeynoteDatabase");
			labelKeynoteDatabase.Name = "labelKeynoteDatabase";
			resources.ApplyResources(comboBoxCurrentDatabase, "comboBoxCurrentDatabase");
			comboBoxCurrentDatabase.Name = "comboBoxCurrentDatabase";
			resources.ApplyResources(treeViewKeynoteTree, "treeViewKeynoteTree");
			treeViewKeynoteTree.HideSelection = false;
			treeViewKeynoteTree.Name = "treeViewKeynoteTree";
			resources.ApplyResources(buttonNew, "buttonNew");
			buttonNew.Name = "buttonNew";
			resources.ApplyResources(buttonSave, "buttonSave");
			buttonSave.Enabled = false;
			buttonSave.Name = "buttonSave";
			resources.ApplyResources(buttonClose, "buttonClose");
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Name = "buttonClose";
			resources.ApplyResources(this, "$this");
			CancelButton = buttonClose;
			Controls.Add(labelKeynoteDatabase);
			Controls.Add(comboBoxCurrentDatabase);
			Controls.Add(treeViewKeynoteTree);
			Controls.Add(buttonNew);
			Controls.Add(buttonSave);
			Controls.Add(buttonClose);
			Name = "KeynoteEditorForm";
			ResumeLayout(false);
		}
	}
}
