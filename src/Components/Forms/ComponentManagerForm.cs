/*
 * Runs a dialog for browsing component databases as a tree of groups and components, with a
 * size-table grid, an image tab and an information tab, and an optional edit mode. On load,
 * SetEventHandlers wires the database combo box, tree, grid and image box to each other's handlers
 * and to this form's. The form's own handlers mainly switch buttons on and off and fill the
 * information fields. Two fields are shared by most handlers: currentDataBasePath and fingerprint,
 * both set when the selected database changes; later handlers use them to open short-lived
 * ComponentDbManager connections. The optional interfaces and the keynote database list must be
 * assigned before the form loads, because OnLoad passes them to the child controls.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Microsoft.Win32;

using Autodesk.Windows.Forms;

using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;

using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;

using Component = Autodesk.ADT.AecDtlDbLib.Components.Component;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
	/// <summary>
	/// Whether the dialog is for managing or for selecting is fixed in the constructor. When
	/// managerMode is false the caption and insert button use selection texts, and the edit-mode
	/// toggle is never enabled.
	/// </summary>
	internal class ComponentManagerForm : DtlComponentDialogBase
    {
        #region Private Data Members

        /// <summary>
        /// Walks HKCU down through two "CurVer" values to the current version key and its "AEC"
        /// subkey, and returns that key's path relative to HKCU. The result is passed to
        /// FormPersistenceManager.SetRegistrySection in the constructor.
        /// </summary>
        public string getRegistryRoot()
        {
            RegistryKey ACADRoot = null, productRoot = null, verRoot = null, root = null;
            string rootName = null;
            string verName = null;
            try
            {
                ACADRoot = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\AutoCAD");

                // The first CurVer names the product subkey and the second, read from that subkey,
                // names the version subkey beneath it; a null or empty value at either level
                // abandons the walk.
                verName = ACADRoot.GetValue("CurVer") as string;
                if(verName == null || verName.Length == 0 )
                    throw new InvalidOperationException();

                productRoot = ACADRoot.OpenSubKey(verName);
                if(null == productRoot)
                    throw new InvalidOperationException();

                verName = productRoot.GetValue("CurVer") as string;
                if(verName == null || verName.Length == 0)
                    throw new InvalidOperationException();
 
                verRoot = productRoot.OpenSubKey(verName);
                if(null == verRoot)
                    throw new InvalidOperationException();


                root = verRoot.OpenSubKey("AEC");
                if (null == root)
                    throw new InvalidOperationException();

                // Strips the hive name and its trailing backslash. For example, a Name of
                // "HKEY_CURRENT_USER\Software\A\B\C\AEC" becomes "Software\A\B\C\AEC", because
                // Registry.CurrentUser.Name is "HKEY_CURRENT_USER" and the +1 skips the separator.
                rootName = root.Name.Substring(Registry.CurrentUser.Name.Length + 1);
            }
            catch
            {
                // Every failure lands here, including a missing base key (GetValue on a null
                // reference throws), so the method returns a path and never throws.
                rootName = @"Software\Autodesk\AutoCAD";
            }
            finally
            {
                // Each key that was opened is closed, whichever step stopped the walk.
                if (ACADRoot != null)
                    ACADRoot.Close();
                if (productRoot != null)
                    productRoot.Close();
                if (verRoot != null)
                    verRoot.Close();
                if (root != null)
                    root.Close();
            }
            return rootName;
        }


        /// <summary>
        /// Created only in OnLoad, and only when a non-empty keynote database list was supplied;
        /// otherwise the grid keeps a null dictionary.
        /// </summary>
        KeynoteDictionary keynoteDictionary;
        StringCollection keynoteDbList;
        IComponentWizard iComponentWizard;
        ComponentEditEventSink editEventSink;
        ContextMenuContainer contextMenuContainer;
        StringCollection databaseNames;
        /// <summary>
        /// The database's fingerprint record. It is reloaded on every database change, shown when
        /// the root group is selected, and its DisplayName labels the tree root.
        /// </summary>
        DtlDbFingerprint fingerprint;
        /// <summary>
        /// Assigned only after a connection to the new database succeeds, so a failed switch leaves
        /// the previous path in place.
        /// </summary>
        string currentDataBasePath;
        IDetailDataGridDragDrop iDragDropManager;
        IDetailDataGridKeynoteSelector iKeynoteSelector;
        IDetailObjectImagePath iComponentImagePath;

        /// <summary>
        /// A value of -1 means no initial selection. OnLoad restores the table only when its ID is
        /// positive, and the row only when the table was found and the row ID is positive.
        /// </summary>
        int initialRowID                                = -1;
        int initialTableID                              = -1;

        /// <summary>
        /// Defaults to true for the parameterless constructor; the full constructor overwrites it.
        /// </summary>
        bool managerMode                                = true;


        /// <summary>
        /// Compared in OnLoad with the database the combo box actually picked, to decide whether
        /// the initial table and row apply.
        /// </summary>
        string initalDBName								= string.Empty;
        string applicationName							= string.Empty;

        #endregion



        #region Windows Controls	

        private System.ComponentModel.IContainer components;
        private Autodesk.ADT.AecDtlDbUI.Controls.ToggleButton toggleButtonEditModeSwitch;
        private Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentTreeControl treeViewDetailTree;
        private Autodesk.ADT.AecDtlDbUI.Controls.DBSelectionComboBox comboBoxCurrentDatabase;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonEdit;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonNewComponent;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonDelete;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonNewGroup;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonHelp;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonClose;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonInsertComponent;
        private System.Windows.Forms.TabControl tabControlImage;
        private System.Windows.Forms.TabPage tabPageImage;
        private Autodesk.ADT.AecDtlDbUI.Components.Controls.DeatailImageBox imageBoxDetailImage;
        private System.Windows.Forms.TabPage tabPageInformation;
        private System.Windows.Forms.TextBox textBoxDateModified;
        private System.Windows.Forms.Label labelDateModified;
        private System.Windows.Forms.TextBox textBoxVersion;
        private System.Windows.Forms.TextBox textBoxDateCreated;
        private System.Windows.Forms.TextBox textBoxWebAddress;
        private System.Windows.Forms.TextBox textBoxManufacture;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelDateCreated;
        private System.Windows.Forms.Label labelWebAddress;
        private System.Windows.Forms.Label labelManufacture;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.GroupBox groupBoxFilter;
        private Autodesk.ADT.AecDtlDbUI.Controls.ToggleButton buttonFilterToggle;
        private Autodesk.ADT.AecDtlDbUI.Controls.FilterTextBox textBoxFilterString;
        private Autodesk.ADT.AecDtlDbUI.Components.Controls.DetailDataGridControl dataGridSizeTable;
        private System.Windows.Forms.Label labelCurrentDatabase;
        private System.Windows.Forms.ImageList treeNodeImages;
        private System.Windows.Forms.ImageList buttonImages;

        #endregion

        /// <summary>
        /// The parameterless constructor only builds the controls. The full constructor chains here
        /// so that every control exists before it touches them.
        /// </summary>
        public ComponentManagerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #region Constructors

        /// <summary>
        /// Stores the start-up selection and wires the edit event sink. The database itself is not
        /// opened here; that happens when the combo box reports a database change after OnLoad.
        /// </summary>
        public ComponentManagerForm(
            string _applicationName,
            string dbName,
            int tableID, 
            int rowID,
            StringCollection _databaseNames, 
            bool _managerMode,
            IComponentWizard _iComponentWizard) : this()
        {

            applicationName = _applicationName;
            initalDBName = dbName;
            initialTableID = tableID;
            initialRowID = rowID;
            databaseNames = _databaseNames;
            managerMode = _managerMode;
            iComponentWizard = _iComponentWizard;

            // Selection mode only relabels the dialog; the edit toggle is kept off later in
            // OnDataBaseChanged.
            if (!managerMode) {
                ComponentStringResourceManager resourceManager = new ComponentStringResourceManager();
                this.Text = resourceManager.GetString("SelectComponentDialogCaption");
                this.buttonInsertComponent.Text = resourceManager.GetString("SelectComponentButtonText");
            }

            // The sink needs the tree and the wizard before its handlers are attached. Its
            // fingerprint and database name are supplied later, in OnDataBaseChanged.
            editEventSink = new ComponentEditEventSink(
                this,
                this.treeViewDetailTree,
                iComponentWizard);

            editEventSink.SetComponentTreeEditEventHandlers();

            editEventSink.figerprintDataChanged +=     
                new FingerprintDataChangedEventHandler(OnFigerprintDataChanged);
            editEventSink.componentPropertiesChanged +=
                new ComponentPropertiesChangedEventHandler(
                    OnComponentPropertiesModified);

            contextMenuContainer = new ContextMenuContainer(treeViewDetailTree);

            // The registry section is set on every construction, using the fallback path when the
            // walk fails.
            string registryRoot = getRegistryRoot();
            FormPersistenceManager.SetRegistrySection(registryRoot);
        }

        #endregion

        #region "Private More Constructors"


        /// <summary>
        /// Writes the form's fingerprint field to the current database and refreshes the
        /// information fields. If no connection can be made, nothing is written or refreshed.
        /// </summary>
        private void OnFigerprintDataChanged(DtlDbFingerprint figerprint)
        {
            ComponentDbManager dbManager = new ComponentDbManager(currentDataBasePath);

            if (dbManager.EstablishConnection() == null) return;


            FingerprintDataManager figerprintManager =
                new FingerprintDataManager(dbManager);

            figerprintManager.UpdateFingerprintInfo(fingerprint);

            UpdateFingerintControls(fingerprint);

            dbManager.Disconnect();
        }


        /// <summary>
        /// Redraws the image after the selected component's data changes. If the selection is not a
        /// component node, nothing happens.
        /// </summary>
        private void OnCurrentComponentDataChanged()
        {
            ComponentTreeNode selectedNode = this.treeViewDetailTree.SelectedNode as ComponentTreeNode;
            if (selectedNode == null)
                return;

            imageBoxDetailImage.DisplayComponentImage(selectedNode.ID);
        }


        /// <summary>
        /// The same as the component case, but for a selected group node.
        /// </summary>
        private void OnCurrentGroupDataChanged()
        {
            ComponentGroupTreeNode selectedNode = 
                this.treeViewDetailTree.SelectedNode as ComponentGroupTreeNode;
            if (selectedNode == null)
                return;

            imageBoxDetailImage.DisplayGroupImage(selectedNode.ID);
        }

        #endregion


        #region Public Properties

        public string SelectedDatabase
        {
            get { return this.comboBoxCurrentDatabase.CurrentDataBase; }
        }


        /// <summary>
        /// Opens and closes a connection on every read, and returns null when the selected database
        /// cannot be connected.
        /// </summary>
        public string SelectedDatabaseGUID
        {
            get
            {
                ComponentDbManager dbManager = new ComponentDbManager(SelectedDatabase);

                if (dbManager.EstablishConnection() == null) return null;

                string dbGuid = dbManager.DBGuid;
                dbManager.Disconnect();
                return dbGuid;
            }
        }

        /// <summary>
        /// Retrieves the currently Selected Table ID
        /// </summary>
        public int SelectedTable
        {
            get { return this.dataGridSizeTable.CurrentTableID; }
        }


        /// <summary>
        /// Retrieves the currently Selected Table's Row ID
        /// </summary>
        public int SelectedRowID
        {
            get { return this.dataGridSizeTable.CurrentRowID; }
        }

        /// <summary>
        /// This and the following setters are write-only. OnLoad reads the drag-drop and image-path
        /// values, and OnTableSelected reads the keynote selector in edit mode, so they must be set
        /// before the dialog is shown.
        /// </summary>
        public IDetailDataGridKeynoteSelector KeynoteSelector
        {
            set 
            {
                iKeynoteSelector = value;
            }
        }


        public IDetailDataGridDragDrop DragDropManager
        {
            set 
            {
                iDragDropManager = value;
            }
        }

        public IDetailObjectImagePath ComponentImagePath
        {
            set 
            {
                iComponentImagePath = value;
            }
        }


        public StringCollection KeynoteDBList
        {
            set
            {
                keynoteDbList = value;
            }
        }

        #endregion

        #region Form Methods and Event Controls


        /// <summary>
        /// Overrides the loading behaviour of the base dialog.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Base loading runs first, then the child controls receive the caller-supplied
            // interfaces before any event handler can fire.
            base.OnLoad(e);
            
            this.imageBoxDetailImage.DetailObjectImagePath = iComponentImagePath;
            this.dataGridSizeTable.DragDropManager = iDragDropManager;

            // Handlers are attached before the combo box is initialised, so the database-change
            // cascade from Init reaches the tree, grid, image box and this form.
            SetEventHandlers();

            if (keynoteDbList != null && keynoteDbList.Count > 0)
            {
                keynoteDictionary = new KeynoteDictionary();
                keynoteDictionary.DBList = keynoteDbList;
                dataGridSizeTable.KeynoteDictionary = keynoteDictionary;
            }


            // Init returns the database it ended up selecting, which can differ from the requested
            // one; only a match restores the initial table and row.
            string dbName = comboBoxCurrentDatabase.Init(databaseNames, initalDBName,false);
            


            if (initalDBName.Equals(dbName))
            {
                // Table IDs of zero or below are not looked up. The returned flag gates the row
                // restore so that a row is never set on a table that was not found.
                bool foundComponent = (initialTableID <= 0 ? false : treeViewDetailTree.SetCurrentTableNode(initialTableID));

                // The selection is cleared first, so an unrestored row leaves no row highlighted.
                this.dataGridSizeTable.ClearSelection();

                if (foundComponent && initialRowID > 0)
                {
                    this.dataGridSizeTable.CurrentRowID = initialRowID;
                    
                }
            }        
        }


        /// <summary>
        /// Raised when the Filter Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFilterButton_Click(object sender, EventArgs e)
        {
            ToggleFilter();
        }

        /// <summary>
        /// Raised when the New Component Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNewComponentButton_Click(object sender, EventArgs e)
        {
            treeViewDetailTree.RaiseNewLeafEvent();
        }

        /// <summary>
        /// Raised when the New Group Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNewGroup_Click(object sender, EventArgs e)
        {
            treeViewDetailTree.RaiseNewGroupEvent();
        }


        /// <summary>
        /// Raised when the Edit Component Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEditButton_Click(object sender, EventArgs e)
        {
            treeViewDetailTree.RaiseEditEvent();
        }


        /// <summary>
        /// Raised when the Help Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHelpButton_Click(object sender, EventArgs e)
        {
            ShowDialogHelp();
        }


        /// <summary>
        /// Raised when the mani Dialog mode Icon is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogModeButton_Click(object sender, EventArgs e)
        {
            ToggleDialogMode();
        }

        #endregion


        #region Event Handlers

        private void OnGridRowChanged(int TableID, int rowID)
        {
            // Insert is allowed only while the grid is read-only (browse mode) and a real row is
            // selected. A rowID of -1 means no row.
            this.buttonInsertComponent.Enabled = 
                (this.dataGridSizeTable.ReadOnly && (rowID >= 0));
        }

        private void OnGridRowDoubleClicked(int rowID)
        {
            // A double-click inserts only in browse mode and only for row IDs above zero.
            // PerformClick fires the insert button, whose DialogResult of OK closes a modal
            // dialog.
            if (this.dataGridSizeTable.ReadOnly && rowID > 0)
                this.buttonInsertComponent.PerformClick();
        }

        private void OnGridDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // After each rebind no row is left selected, so Insert stays disabled until the user
            // picks a row.
            this.dataGridSizeTable.ClearSelection();
            this.dataGridSizeTable.Refresh();
        }
 

        private void OnGroupSelected(
            int groupID)
        {
            // Group ID 0 is the root. It shows the database fingerprint on the information tab,
            // while other groups hide that tab entirely.
            bool isRoot = groupID == 0;

            if (isRoot)
            {
                UpdateFingerintControls(fingerprint);

                // The Contains checks keep the tab from being added twice or removed when already
                // absent.
                if (!this.tabControlImage.Controls.Contains(tabPageInformation))
                    this.tabControlImage.Controls.Add(tabPageInformation);
            }
            else 
            {
                if (this.tabControlImage.Controls.Contains(tabPageInformation))
                    this.tabControlImage.Controls.Remove(tabPageInformation);
            }

            // In edit mode a component cannot be created directly under the root, though groups
            // can be created anywhere.
            if (IsEditMode())
            {
                buttonNewComponent.Enabled = !isRoot;
                buttonNewGroup.Enabled = true;
            }

            // Groups carry no size rows, so inserting is never possible after a group is selected.
            this.buttonInsertComponent.Enabled = false;
        }


        /// <summary>
        /// Fills the information fields from a component; null leaves them unchanged. A date equal
        /// to DateTime.MinValue counts as unset and shows as blank, and Version is always cleared
        /// because components supply none here.
        /// </summary>
        private void UpdateComponentControls(Component component)
        {
            if (component == null) return;

            DateTime tempDate = component.DateCreated;
            textBoxDateCreated.Text = tempDate == DateTime.MinValue ? string.Empty : tempDate.ToShortDateString();
            tempDate = component.DateModified;
            textBoxDateModified.Text = tempDate == DateTime.MinValue ? string.Empty : tempDate.ToShortDateString();
            textBoxWebAddress.Text = component.Url;
            textBoxManufacture.Text = component.Author;
            textBoxDescription.Text = component.Description;
            textBoxVersion.Text = string.Empty;
        }

        private bool IsTextFieldEmpty(TextBox control)
        {
            return control.Text == null || control.Text.Trim().Length == 0;
        }


        /// <summary>
        /// Returns true if any of the six information fields has non-whitespace text.
        /// OnTableSelected uses this to fall back to the image tab when all six are blank.
        /// </summary>
        private bool CheckIfInfoTabHasAnyData()
        {
            bool hasData =  !(
                IsTextFieldEmpty(this.textBoxDateCreated) &&
                IsTextFieldEmpty(this.textBoxDateModified) &&
                IsTextFieldEmpty(this.textBoxWebAddress) &&
                IsTextFieldEmpty(this.textBoxManufacture) &&
                IsTextFieldEmpty(this.textBoxDescription) &&
                IsTextFieldEmpty(this.textBoxVersion));
            
            return hasData;
        }


        private void OnTableSelected(
            int tableID)
        {
            // In edit mode, creating components and groups is disabled while a component is
            // selected. The caller's keynote selector is attached to the grid and given the grid
            // in return; in browse mode the grid has no selector.
            bool editMode = IsEditMode();

            if (editMode)
            {
                buttonNewComponent.Enabled = false;
                buttonNewGroup.Enabled = false;

                dataGridSizeTable.KeynoteSelector = iKeynoteSelector;
                iKeynoteSelector.DataGridControl = dataGridSizeTable;
            }
            else
            {
                dataGridSizeTable.KeynoteSelector = null;
            }

            if (!this.tabControlImage.Controls.Contains(tabPageInformation))
                this.tabControlImage.Controls.Add(tabPageInformation);

            ComponentDbManager dbManager = new ComponentDbManager(currentDataBasePath);

            // If the connection fails, the method returns before the insert button and information
            // fields are updated, so they keep their previous state.
            if (dbManager.EstablishConnection() == null) return;

            Component component = null; int rowCount = 0;

            // Any failure reading the component or its row count clears the grid. In that case
            // component may remain null, which UpdateComponentControls ignores, and rowCount
            // remains 0, which keeps Insert disabled.
            try
            {
                component  = dbManager.GetComponent(tableID);
                rowCount = dbManager.ComponentSizeTableDataManager.GetRowCount(component.TableName);
            }
            catch
            {
                dataGridSizeTable.ClearDataGrid();
            }
            finally
            {
                dbManager.Disconnect();
            }
            
            // Insert requires browse mode and at least one size row. For example, a table with 0
            // rows gives false even in browse mode.
            this.buttonInsertComponent.Enabled = !editMode && rowCount > 0;

            UpdateComponentControls(component);

            // When the component has no information to show, the image tab (index 0) is brought to
            // the front.
            if (!CheckIfInfoTabHasAnyData())
                this.tabControlImage.SelectedIndex = 0;
        }

        /// <summary>
        /// The two dates come from the database file's creation and last-write times, not from the
        /// fingerprint. Group image 0 is the root's image.
        /// </summary>
        private void UpdateFingerintControls(DtlDbFingerprint fingerprint)
        {
            textBoxDateCreated.Text = File.GetCreationTime(currentDataBasePath).ToShortDateString();
            textBoxDateModified.Text = File.GetLastWriteTime(currentDataBasePath).ToShortDateString();
            textBoxWebAddress.Text = fingerprint.Url;
            textBoxManufacture.Text = fingerprint.Author;
            textBoxDescription.Text = fingerprint.Description;
            textBoxVersion.Text = fingerprint.Version;
            this.imageBoxDetailImage.DisplayGroupImage(0);
        }


        private void OnDataBaseChanged(
            string newDataBase)
        {
            // The dialog drops back to browse mode before connecting, so even a failed switch
            // leaves every edit button disabled and the tree and grid read-only.
            this.toggleButtonEditModeSwitch.ToggleOn = false;
            this.buttonEdit.Enabled =
                this.buttonNewComponent.Enabled =
                this.buttonNewGroup.Enabled =
                this.buttonDelete.Enabled = false;
            this.dataGridSizeTable.ReadOnly =
                this.treeViewDetailTree.ReadOnly = true;

            if (iDragDropManager != null)
            {
                iDragDropManager.SetDatabase(newDataBase);
            }

            this.buttonInsertComponent.Enabled = false;
            textBoxFilterString.Reset();
            buttonFilterToggle.ToggleOn = false;

            ComponentDbManager dbManager = new ComponentDbManager(newDataBase);

            // On a failed connection, fingerprint and currentDataBasePath keep the previous
            // database's values.
            if (dbManager.EstablishConnection() == null) return;

            FingerprintDataManager figerprintManager =
                new FingerprintDataManager(dbManager);

            // The fingerprint is always read from record 1 of the database.
            fingerprint = figerprintManager.GetFingerprint(1);
            currentDataBasePath = newDataBase;

            if (editEventSink != null)
                editEventSink.Fingerprint = fingerprint;

            // The information fields are filled before the sink resets the tree, so they show the
            // new database even before any node is selected.
            UpdateFingerintControls(fingerprint);

            if (editEventSink != null)
            {
                editEventSink.Fingerprint = fingerprint;
                editEventSink.DataBaseName = currentDataBasePath;
                editEventSink.ResetTreeData();
            }

            // The read-only flag is read before disconnecting, then used to decide whether editing
            // can be switched on.
            bool dataBaseIsReadOnly = dbManager.ReadOnly;

            dbManager.Disconnect();

            // A null node means the rebuilt tree has no component to reselect; the current filter,
            // if on, is still applied.
            FilterTreeAndReselectComponent(null);

            // Editing can only be enabled for a manager-mode dialog on a writable database.
            toggleButtonEditModeSwitch.Enabled = managerMode && !dataBaseIsReadOnly;
        }


        public void OnComponentPropertiesModified(
            Component component)
        {
            // Ignores null so that the last shown values stay in place.
            if (component == null) return;

            UpdateComponentControls(component);
        }



        private void SelectedNodeChanged(TreeNode treeNode)
        {
            // In edit mode, any node except the first top-level node (the root) may be deleted.
            if (!IsEditMode()) return;

            this.buttonDelete.Enabled = (treeNode != treeViewDetailTree.Nodes[0]);
        }


        #endregion


        #region Private Methods

        /// <summary>
        /// Multicast delegates run in subscription order. On a database change the tree, grid and
        /// image box update before this form's handler. On a leaf selection the image box runs
        /// first, then this form, then the grid. Called once from OnLoad; a second call would
        /// subscribe every handler twice.
        /// </summary>
        private void SetEventHandlers()
        {
            this.comboBoxCurrentDatabase.dataBaseChanged +=
                new DataBaseChangedEventHandler(treeViewDetailTree.OnDataBaseChanged);
            this.comboBoxCurrentDatabase.dataBaseChanged +=
                new DataBaseChangedEventHandler(dataGridSizeTable.OnDataBaseChanged);
            this.comboBoxCurrentDatabase.dataBaseChanged +=
                new DataBaseChangedEventHandler(imageBoxDetailImage.OnDataBaseChanged);
            this.comboBoxCurrentDatabase.dataBaseChanged +=
                new DataBaseChangedEventHandler(OnDataBaseChanged);


            this.treeViewDetailTree.groupObjectSelected +=
                new GroupObjectSelectedEventHandler(imageBoxDetailImage.OnGroupSelected);
            this.treeViewDetailTree.groupObjectSelected +=
                new GroupObjectSelectedEventHandler(dataGridSizeTable.OnGroupSelected);
            this.treeViewDetailTree.groupObjectSelected +=
                new GroupObjectSelectedEventHandler(OnGroupSelected);
            this.treeViewDetailTree.leafObjectSelected +=
                new LeafObjectSelectedEventHandler(imageBoxDetailImage.OnComponentSelected);
            this.treeViewDetailTree.leafObjectSelected +=
                new LeafObjectSelectedEventHandler(OnTableSelected);
            this.treeViewDetailTree.leafObjectSelected +=
                new LeafObjectSelectedEventHandler(dataGridSizeTable.OnTableSelected);
            this.treeViewDetailTree.leafObjectSelectionChanging +=
                new LeafObjectSelectionChangingEventHandler(dataGridSizeTable.TableSelectionChanging);
            this.treeViewDetailTree.SelectedLeafObjectDataChanged +=
                new CurrentLeafObjectDataChanged(dataGridSizeTable.OnCurrentTableModified);
            this.treeViewDetailTree.SelectedLeafObjectDataChanged +=
                new CurrentLeafObjectDataChanged(OnCurrentComponentDataChanged);
            this.treeViewDetailTree.SelectedGroupObjectDataChanged +=
                new CurrentGroupObjectDataChanged(OnCurrentGroupDataChanged);

            this.dataGridSizeTable.dataGridRowSelected +=
                new DataGridRowSelectedEventHandler(imageBoxDetailImage.OnSizeRowSelected);
            this.dataGridSizeTable.dataGridRowSelected +=
                new DataGridRowSelectedEventHandler(OnGridRowChanged);
            this.dataGridSizeTable.insertRowEvent +=
                new InsertRowEventHandler(OnGridRowDoubleClicked);
            this.dataGridSizeTable.DataBindingComplete +=
                new DataGridViewBindingCompleteEventHandler(OnGridDataBindingComplete);

            this.textBoxFilterString.filterChanged +=
                new FilterChanged(SetNewFilter);

            this.buttonHelp.Click += new EventHandler(OnHelpButton_Click);
            this.buttonFilterToggle.Click += new EventHandler(OnFilterButton_Click);
            this.buttonNewComponent.Click += new EventHandler(OnNewComponentButton_Click);
            this.buttonNewGroup.Click += new EventHandler(buttonNewGroup_Click);
            this.buttonEdit.Click += new EventHandler(OnEditButton_Click);
            this.buttonDelete.Click += new EventHandler(buttonDelete_Click);

            this.treeViewDetailTree.SelectedNodeChanged +=
                new DtlTreeCtrlEventHandler(SelectedNodeChanged);

            this.toggleButtonEditModeSwitch.Click +=
                new EventHandler(DialogModeButton_Click);
        }


        private void ToggleDialogMode()
        {
            // Entering edit mode is refused for a read-only database. Leaving edit mode is never
            // refused.
            if (!IsEditMode())
            {
                ComponentDbManager dbManager =
                    new ComponentDbManager(currentDataBasePath);
                if (dbManager.ReadOnly)
                    return;
            }

            // Toggle flips the switch and returns the new state, true meaning edit mode.
            bool editorMode = toggleButtonEditModeSwitch.Toggle();

            if (!editorMode)
            {
                // Leaving edit mode gives the grid a chance to save pending changes before it
                // becomes read-only and is cleared.
                this.dataGridSizeTable.AskToSaveData();
            }

            this.treeViewDetailTree.EditorMode = editorMode;
            this.dataGridSizeTable.ReadOnly =
                this.treeViewDetailTree.ReadOnly = !editorMode;
            this.dataGridSizeTable.AllowUserToAddRows =
                !this.dataGridSizeTable.ReadOnly;
            this.dataGridSizeTable.AllowUserToDeleteRows =
                !this.dataGridSizeTable.ReadOnly;
            this.dataGridSizeTable.MultiSelect =
                !this.dataGridSizeTable.ReadOnly;

            // Expanded nodes are captured before the tree is reloaded and re-expanded afterwards,
            // so the user's view survives the mode change.
            ArrayList expandedNodes =
                this.treeViewDetailTree.GetExpandedNodes();

            this.treeViewDetailTree.ResetDatabase(currentDataBasePath);
            editEventSink.ResetTreeData();

            // The tree is rebuilt with the current filter, trying to keep the previously selected
            // component selected.
            FilterTreeAndReselectComponent(
                this.treeViewDetailTree.SelectedNode 
                as DtlTreeNodeBase);

            this.treeViewDetailTree.ExpandNodes(expandedNodes);
            // The grid is cleared and, if a component node is still selected, reloaded for that
            // table.
            this.dataGridSizeTable.ClearDataGrid();

            this.buttonNewGroup.Enabled = editorMode;

            TreeNode selectedNode =
                this.treeViewDetailTree.SelectedNode;

            if (selectedNode != null)
            {
                selectedNode.EnsureVisible();

                if (selectedNode is DtlLeafTreeNode)
                {
                    DtlLeafTreeNode tableNode = selectedNode as DtlLeafTreeNode;
                    int selectedTableID = tableNode.ID;
                    dataGridSizeTable.DisplayTable(selectedTableID);
                }
            }

            if (editorMode)
            {
                TreeNode node = treeViewDetailTree.SelectedNode;
                // Even in edit mode, new components need a selected node that is not the root.
                this.buttonNewComponent.Enabled =
                    (node != null && (!this.treeViewDetailTree.IsRootNode(node)));
            }
            else
            {
                this.buttonNewComponent.Enabled = false;
            }


            this.buttonEdit.Enabled = editorMode;
            // Insert needs browse mode, a selected component node and at least one data row.
            // Delete is switched off when leaving edit mode because only edit mode manages it.
            this.buttonInsertComponent.Enabled =
                !editorMode && selectedNode is DtlLeafTreeNode && dataGridSizeTable.RowDataCount > 0;
            if (!editorMode)
                buttonDelete.Enabled = false;
        }


        private void ToggleFilter()
        {
            // The filter text box is disabled while the filter is on, so text can only be changed
            // with the filter off.
            bool filterOn = buttonFilterToggle.Toggle();
            string oldFilterString =
                textBoxFilterString.FilterString;
            string filterString =
                textBoxFilterString.ResetFilterString();

            textBoxFilterString.Enabled = !filterOn;

            // The tree is rebuilt only if the old or new filter text is non-empty. Toggling with
            // empty text in both cases leaves the tree as it is.
            if (filterString.Length != 0 ||
                    oldFilterString.Length != 0)
            {
                FilterTreeAndReselectComponent(
                    treeViewDetailTree.SelectedNode as DtlTreeNodeBase);
            }

            if (IsEditMode())
            {
                // In edit mode, deleting is blocked while the tree is filtered.
                buttonDelete.Enabled = !filterOn;
            }
            
        }

        /// <summary>
        /// Turns the filter on after the filter text has changed.
        /// </summary>
        /// <param name="filter"></param>
        private void SetNewFilter(string filter)
        {
            // toggle the filter to on
            buttonFilterToggle.ToggleOn = true;
            // New filter text turns the filter on and locks the text box. This matches the state
            // ToggleFilter produces when switching the filter on.
            this.textBoxFilterString.Enabled = false;

            FilterTreeAndReselectComponent(
                treeViewDetailTree.SelectedNode as
                DtlTreeNodeBase);
        }


        /// <summary>
        /// Checks if the button is in Edit Mode. Only applicable to
        /// the toggle button
        /// </summary>
        ///<returns>Whether or not the given Button is in Edit Mode/ON status</returns>
        private bool IsEditMode()
        {
            return toggleButtonEditModeSwitch.ToggleOn;
        }


        private void FilterTreeAndReselectComponent(
            DtlTreeNodeBase treeNode)
        {
            // The selected node's tagged object is what ResetTree tries to reselect after
            // rebuilding; a null node passes null.
            DtlObject taggedComponent = treeNode == null ? null :
                treeNode.DataGraphNode.TaggedObject;
            StringCollection keywords = null;
            // The filter text is trimmed and upper-cased before parsing, so "  beam " becomes
            // "BEAM". When the filter is off, keywords stays null, which is what ResetTree
            // receives for an unfiltered tree.
            string filterString =
                buttonFilterToggle.ToggleOn ?
                textBoxFilterString.Text.Trim().ToUpper() : null;

            if (filterString != null)
            {
                keywords = DtlDbUiUtilityClass.ParseFilterString(filterString);
            }

            treeViewDetailTree.ResetTree(keywords, taggedComponent);

            // After each rebuild the root label is set from the fingerprint, if one has been
            // loaded.
            if (fingerprint != null)
            {
                treeViewDetailTree.SetRootNodeText(
                    fingerprint.DisplayName);
            }
        }


        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing. Otherwise deletion is handed to the
            // edit event sink.
            if( this.treeViewDetailTree.SelectedNode == null )
                return;

            editEventSink.DeleteTreeNodeEventHandler(treeViewDetailTree.SelectedNode);
        }

        #endregion


        #region Windows Designed Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the two image lists, before base
            // disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Autodesk Autoscaling Controls
        /// <summary>
        /// After the base class scales the form, the scale factor is passed to OnScaleControl.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            this.OnScaleControl(factor);
        }
        #endregion








        /// <summary>
        /// Builds and lays out the controls from the form's resources. The tab header height is set
        /// to one and a half times the font height using integer division. For example, a
        /// Font.Height of 13 gives 39, and DivRem by 2 gives 19, while the tab width is kept as it
        /// was.
        /// </summary>
        private void InitializeComponent()
        {
            
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.ADT.AecDtlDbUI.Components.Forms.ComponentManagerForm));
            this.toggleButtonEditModeSwitch = new Autodesk.ADT.AecDtlDbUI.Controls.ToggleButton();
            this.buttonImages = new System.Windows.Forms.ImageList(this.components);
            this.treeViewDetailTree = new Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentTreeControl();
            this.treeNodeImages = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxCurrentDatabase = new Autodesk.ADT.AecDtlDbUI.Controls.DBSelectionComboBox();
            this.buttonEdit = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonNewComponent = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonDelete = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonNewGroup = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonHelp = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonClose = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonInsertComponent = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.tabControlImage = new System.Windows.Forms.TabControl();
            this.tabPageImage = new System.Windows.Forms.TabPage();
            this.imageBoxDetailImage = new Autodesk.ADT.AecDtlDbUI.Components.Controls.DeatailImageBox();
            this.tabPageInformation = new System.Windows.Forms.TabPage();
            this.textBoxDateModified = new System.Windows.Forms.TextBox();
            this.labelDateModified = new System.Windows.Forms.Label();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.textBoxDateCreated = new System.Windows.Forms.TextBox();
            this.textBoxWebAddress = new System.Windows.Forms.TextBox();
            this.textBoxManufacture = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelDateCreated = new System.Windows.Forms.Label();
            this.labelWebAddress = new System.Windows.Forms.Label();
            this.labelManufacture = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.groupBoxFilter = new System.Windows.Forms.GroupBox();
            this.buttonFilterToggle = new Autodesk.ADT.AecDtlDbUI.Controls.ToggleButton();
            this.textBoxFilterString = new Autodesk.ADT.AecDtlDbUI.Controls.FilterTextBox();
            this.dataGridSizeTable = new Autodesk.ADT.AecDtlDbUI.Components.Controls.DetailDataGridControl();
            this.labelCurrentDatabase = new System.Windows.Forms.Label();
            this.tabControlImage.SuspendLayout();
            this.tabPageImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageBoxDetailImage)).BeginInit();
            this.tabPageInformation.SuspendLayout();
            this.groupBoxFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSizeTable)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonImages
            // 
            this.buttonImages.EnableAutoScale(this);
            this.treeNodeImages.EnableAutoScale(this);
            this.buttonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImages.ImageStream")));
            this.buttonImages.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonImages.Images.SetKeyName(0, "edit_detail_manager.ico");
            this.buttonImages.Images.SetKeyName(1, "new_folder.tif");
            this.buttonImages.Images.SetKeyName(2, "item_add_16.tif");
            this.buttonImages.Images.SetKeyName(3, "item_edit.tif");
            this.buttonImages.Images.SetKeyName(4, "item_remove.tif");
            this.buttonImages.Images.SetKeyName(5, "filter.tif");
            // 
            // treeNodeImages
            // 
            this.treeNodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeNodeImages.ImageStream")));
            this.treeNodeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.treeNodeImages.Images.SetKeyName(0, "category_open.tif");
            this.treeNodeImages.Images.SetKeyName(1, "detail_view.tif");
            // 
            // treeViewDetailTree
            // 
            this.treeViewDetailTree.AllowMultipleSelection = false;
            resources.ApplyResources(this.treeViewDetailTree, "treeViewDetailTree");
            this.treeViewDetailTree.EditorMode = false;
            this.treeViewDetailTree.HideSelection = false;
            this.treeViewDetailTree.ImageList = this.treeNodeImages;
            this.treeViewDetailTree.Name = "treeViewDetailTree";
            this.treeViewDetailTree.ReadOnly = false;
            // 
            // comboBoxCurrentDatabase
            // 
            resources.ApplyResources(this.comboBoxCurrentDatabase, "comboBoxCurrentDatabase");
            this.comboBoxCurrentDatabase.Name = "comboBoxCurrentDatabase";
            // 
            // toggleButtonEditModeSwitch
            // 
            resources.ApplyResources(this.toggleButtonEditModeSwitch, "toggleButtonEditModeSwitch");
            this.toggleButtonEditModeSwitch.ImageList = this.buttonImages;
            this.toggleButtonEditModeSwitch.Name = "toggleButtonEditModeSwitch";
            this.toggleButtonEditModeSwitch.ToggleOn = false;
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.ImageList = this.buttonImages;
            this.buttonEdit.Name = "buttonEdit";
            // 
            // buttonNewComponent
            // 
            resources.ApplyResources(this.buttonNewComponent, "buttonNewComponent");
            this.buttonNewComponent.ImageList = this.buttonImages;
            this.buttonNewComponent.Name = "buttonNewComponent";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.ImageList = this.buttonImages;
            this.buttonDelete.Name = "buttonDelete";
            // 
            // buttonNewGroup
            // 
            resources.ApplyResources(this.buttonNewGroup, "buttonNewGroup");
            this.buttonNewGroup.ImageList = this.buttonImages;
            this.buttonNewGroup.Name = "buttonNewGroup";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            // 
            // buttonInsertComponent
            // 
            resources.ApplyResources(this.buttonInsertComponent, "buttonInsertComponent");
            this.buttonInsertComponent.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonInsertComponent.Name = "buttonInsertComponent";
            // 
            // tabControlImage
            // 
            resources.ApplyResources(this.tabControlImage, "tabControlImage");
            this.tabControlImage.Controls.Add(this.tabPageImage);
            this.tabControlImage.Controls.Add(this.tabPageInformation);
            this.tabControlImage.Name = "tabControlImage";
            this.tabControlImage.SelectedIndex = 0;
            int multiplicativeReturn = (int)System.Math.BigMul(this.Font.Height, 3);
            int r;
            int quotient = System.Math.DivRem(multiplicativeReturn,2,out r);
            this.tabControlImage.ItemSize = new System.Drawing.Size(this.tabControlImage.ItemSize.Width, quotient);
            // 
            // tabPageImage
            // 
            this.tabPageImage.Controls.Add(this.imageBoxDetailImage);
            resources.ApplyResources(this.tabPageImage, "tabPageImage");
            this.tabPageImage.Name = "tabPageImage";
            // 
            // imageBoxDetailImage
            // 
            resources.ApplyResources(this.imageBoxDetailImage, "imageBoxDetailImage");
            this.imageBoxDetailImage.BackColor = System.Drawing.SystemColors.Window;
            this.imageBoxDetailImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imageBoxDetailImage.DetailObjectImagePath = null;
            this.imageBoxDetailImage.Name = "imageBoxDetailImage";
            this.imageBoxDetailImage.TabStop = false;
            // 
            // tabPageInformation
            // 
            this.tabPageInformation.Controls.Add(this.textBoxDateModified);
            this.tabPageInformation.Controls.Add(this.labelDateModified);
            this.tabPageInformation.Controls.Add(this.textBoxVersion);
            this.tabPageInformation.Controls.Add(this.textBoxDateCreated);
            this.tabPageInformation.Controls.Add(this.textBoxWebAddress);
            this.tabPageInformation.Controls.Add(this.textBoxManufacture);
            this.tabPageInformation.Controls.Add(this.textBoxDescription);
            this.tabPageInformation.Controls.Add(this.labelVersion);
            this.tabPageInformation.Controls.Add(this.labelDateCreated);
            this.tabPageInformation.Controls.Add(this.labelWebAddress);
            this.tabPageInformation.Controls.Add(this.labelManufacture);
            this.tabPageInformation.Controls.Add(this.labelDescription);
            resources.ApplyResources(this.tabPageInformation, "tabPageInformation");
            this.tabPageInformation.Name = "tabPageInformation";
            // 
            // textBoxDateModified
            // 
            resources.ApplyResources(this.textBoxDateModified, "textBoxDateModified");
            this.textBoxDateModified.Name = "textBoxDateModified";
            this.textBoxDateModified.ReadOnly = true;
            this.textBoxDateModified.TabStop = false;
            // 
            // labelDateModified
            // 
            this.labelDateModified.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelDateModified, "labelDateModified");
            this.labelDateModified.Name = "labelDateModified";
            // 
            // textBoxVersion
            // 
            resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.ReadOnly = true;
            this.textBoxVersion.TabStop = false;
            // 
            // textBoxDateCreated
            // 
            resources.ApplyResources(this.textBoxDateCreated, "textBoxDateCreated");
            this.textBoxDateCreated.Name = "textBoxDateCreated";
            this.textBoxDateCreated.ReadOnly = true;
            this.textBoxDateCreated.TabStop = false;
            // 
            // textBoxWebAddress
            // 
            resources.ApplyResources(this.textBoxWebAddress, "textBoxWebAddress");
            this.textBoxWebAddress.Name = "textBoxWebAddress";
            this.textBoxWebAddress.ReadOnly = true;
            this.textBoxWebAddress.TabStop = false;
            // 
            // textBoxManufacture
            // 
            resources.ApplyResources(this.textBoxManufacture, "textBoxManufacture");
            this.textBoxManufacture.Name = "textBoxManufacture";
            this.textBoxManufacture.ReadOnly = true;
            this.textBoxManufacture.TabStop = false;
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.TabStop = false;
            // 
            // labelVersion
            // 
            this.labelVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // labelDateCreated
            // 
            this.labelDateCreated.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelDateCreated, "labelDateCreated");
            this.labelDateCreated.Name = "labelDateCreated";
            // 
            // labelWebAddress
            // 
            this.labelWebAddress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelWebAddress, "labelWebAddress");
            this.labelWebAddress.Name = "labelWebAddress";
            // 
            // labelManufacture
            // 
            this.labelManufacture.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelManufacture, "labelManufacture");
            this.labelManufacture.Name = "labelManufacture";
            // 
            // labelDescription
            // 
            this.labelDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // groupBoxFilter
            // 
            resources.ApplyResources(this.groupBoxFilter, "groupBoxFilter");
            this.groupBoxFilter.Controls.Add(this.buttonFilterToggle);
            this.groupBoxFilter.Controls.Add(this.textBoxFilterString);
            this.groupBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.TabStop = false;
            // 
            // buttonFilterToggle
            // 
            resources.ApplyResources(this.buttonFilterToggle, "buttonFilterToggle");
            this.buttonFilterToggle.ImageList = this.buttonImages;
            this.buttonFilterToggle.Name = "buttonFilterToggle";
            this.buttonFilterToggle.ToggleOn = false;
            // 
            // textBoxFilterString
            // 
            resources.ApplyResources(this.textBoxFilterString, "textBoxFilterString");
            this.textBoxFilterString.FilterString = "";
            this.textBoxFilterString.Name = "textBoxFilterString";
            // 
            // dataGridSizeTable
            // 
            resources.ApplyResources(this.dataGridSizeTable, "dataGridSizeTable");
            this.dataGridSizeTable.ColumnHeadersVisible = true;
            this.dataGridSizeTable.EnableHeadersVisualStyles = false;
            this.dataGridSizeTable.AllowUserToAddRows = false;
            this.dataGridSizeTable.CurrentRowID = -1;
            this.dataGridSizeTable.DataMember = "";
            this.dataGridSizeTable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridSizeTable.KeynoteDictionary = null;
            this.dataGridSizeTable.KeynoteSelector = null;
            this.dataGridSizeTable.Name = "dataGridSizeTable";
            this.dataGridSizeTable.AllowUserToDeleteRows = false;
            this.dataGridSizeTable.MultiSelect = false;
            // 
            // labelCurrentDatabase
            // 
            this.labelCurrentDatabase.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelCurrentDatabase, "labelCurrentDatabase");
            this.labelCurrentDatabase.Name = "labelCurrentDatabase";
            // 
            // ComponentManagerForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toggleButtonEditModeSwitch);
            this.Controls.Add(this.treeViewDetailTree);
            this.Controls.Add(this.comboBoxCurrentDatabase);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonNewComponent);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonNewGroup);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonInsertComponent);
            this.Controls.Add(this.tabControlImage);
            this.Controls.Add(this.groupBoxFilter);
            this.Controls.Add(this.dataGridSizeTable);
            this.Controls.Add(this.labelCurrentDatabase);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComponentManagerForm";
            this.ShowInTaskbar = false;
            this.tabControlImage.ResumeLayout(false);
            this.tabPageImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageBoxDetailImage)).EndInit();
            this.tabPageInformation.ResumeLayout(false);
            this.tabPageInformation.PerformLayout();
            this.groupBoxFilter.ResumeLayout(false);
            this.groupBoxFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSizeTable)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
