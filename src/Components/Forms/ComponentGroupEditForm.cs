/*
 * Shows one ComponentGroup for adding or editing and returns the user's changes as a new
 * ComponentGroup, leaving the source group as it was. The constructor fills the path key combo box
 * from dirKeys, with a "same as parent" entry first for child groups, then loads the group through
 * SetDialogData. GetDialogData reverses the same index mapping. The chosen path key decides the
 * Images directory under contentRootDir where the picture is looked up and where the picture
 * control is pointed. OK runs the caller's validator and closes the dialog only when it accepts,
 * and a change of path key asks the user for confirmation first.
 */
using System;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Utility;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbLib.Connection;
using Autodesk.ADT.AecDtlDbLib.Contracts.Components;
using System.IO;
using System.Collections;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
    // ComponentGroupEditForm - this is the little add/edit dialog form
    // this is used in both the component and view catalogs.
    public class ComponentGroupEditForm : DtlComponentDialogBase
    {
        #region constants and class members
        private readonly string contentRootDir;
        private readonly string ancestorPathKey;
        private readonly ComponentGroup sourceComponentGroup;
        private readonly ComponentGroupDataValidator dataValidator;
        /// <summary>
        /// Sorted map from path key to a directory relative to contentRootDir. Its index order is
        /// the order of the directory entries in the combo box.
        /// </summary>
        private readonly SortedList dirKeys;
        /// <summary>
        /// Decides whether combo box index i maps to dirKeys index i (top level) or i - 1 (child,
        /// where index 0 is the parent entry).
        /// </summary>
        private readonly bool topLevelGroup;  /* is this within the ComponentGroup or a child (and dependent) group */
        /// <summary>
        /// Last confirmed combo box index. It is used to tell a real change from reselecting the
        /// same entry and to roll back a refused change.
        /// </summary>
        private int selectedItemIndex = -1;
        /// <summary>
        /// Loaded from the group's Picture, but after a new pick it holds the trimmed path the
        /// picture control reported, which GetDialogData cuts down to a file name.
        /// </summary>
        private string currentImageFile = string.Empty;  /* just the file name, no directory */
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private TextBox textBoxFilterKeywords;
        private Label labelFilterKeywords;
        private ComboBox comboBoxPathKey;
        private Label labelPathKey;
        private Label labelImage;
        private GroupImageControl pictureBox;
        protected Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
        protected Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;
        protected TextBox textBoxName;
        private Label labelName;
        protected TextBox textBoxID;
        private Label labelID;
        #endregion	/* constants and class members */

        #region construction/destruction
        public ComponentGroupEditForm()
        {
            InitializeComponent();
            pictureBox.newImageSelected += new NewImageSelectedEventHandler(OnNewImageSelected);

            if (OsUtilities.GetOsVersion() == OsUtilities.OsVersion.Wine)
            {
                // Under Wine only the width is adjusted for the sizing border; the height is left
                // as designed.
                OsUtilities.AdjustForSizingBorderWidth(this/*form*/, false/*sizeHeight*/, true/*sizeWidth*/);
            }
        }

        void SetOKButtonStatus()
        {
            buttonOK.Enabled = ValidateData();
        }

        /// <summary>
        /// OK needs a non-blank name and a selected path key. For a child group the "same as
        /// parent" entry at index 0 counts as a selection.
        /// </summary>
        protected override bool ValidateData()
        {
            return ((textBoxName.Text.Trim().Length > 0) &&
                    (comboBoxPathKey.SelectedIndex >= 0));
        }
        #endregion	/* construction/destruction */

        #region public creation methods only used by ComponentGroupEditForm
        public ComponentGroupEditForm(string _contentRootDir, string _ancestorPathKey, ComponentGroup group, SortedList _dirKeys, ComponentGroupDataValidator _dataValidator)
            : this()
        {
            UtilityClass.GuardAgainstNullArguments(new object[] {
                "_contentRootDir", _contentRootDir,
                "_ancestorPathKey", _ancestorPathKey,
                "group", group,
                "_dirKeys", _dirKeys,
                "_dataValidator", _dataValidator
            });

            this.contentRootDir = _contentRootDir;
            this.sourceComponentGroup = group;
            this.dataValidator = _dataValidator;
            this.dirKeys = _dirKeys;
            this.ancestorPathKey = _ancestorPathKey;

            // A ParentGroupId of 0 marks a group with no parent.
            this.topLevelGroup = ((group.ParentGroupId == 0) ? true : false);

            // add directory keys to the ui
            ComponentStringResourceManager 
                resourceManager = new ComponentStringResourceManager();
            string parentGroupPathKey =
                resourceManager.GetString("SameAsParentGroup");

            // Only child groups get the "same as parent" entry, at index 0, which shifts every
            // directory key one place down.
            if (!topLevelGroup)
            {
                comboBoxPathKey.Items.Add(parentGroupPathKey);
            }
            for (int idx = 0; idx < dirKeys.Count; idx++)
            {
                // The text is only for display; for example, key "A" with directory "Std" shows as
                // "A   (Std)". Lookups go by index, not by this text.
                string itemString = dirKeys.GetKey(idx) + "   (" + dirKeys.GetByIndex(idx) + ")";
                comboBoxPathKey.Items.Add(itemString);
            }
            SetDialogData(sourceComponentGroup);
            SetOKButtonStatus();
        }

        private new DialogResult ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// Add and edit share the same form and data flow; only the window title differs.
        /// </summary>
        internal DialogResult RunAddDialog()
        {
            ComponentStringResourceManager resourceManager = new ComponentStringResourceManager();
            
            this.Text = resourceManager.GetString("AddComponentGroup");
            return this.ShowDialog();
        }

        internal DialogResult RunEditDialog()
        {
            ComponentStringResourceManager resourceManager = new ComponentStringResourceManager();
            this.Text = resourceManager.GetString("ComponentGroupProperties");
            return this.ShowDialog();
        }


        /// <summary>
        /// This method gets the image directory for the given path key, creating it if it does not exist.
        /// If the directory exists afterwards it is returned, otherwise a blank string is returned.
        /// </summary>
        /// <param name="pathKey"></param>
        /// <returns></returns>
        private string GetImageDirectory(string pathKey)
        {
            UtilityClass.GuardAgainstNullOrEmptyString("pathKey", pathKey);
            // make sure the image directory exixts
            string relativeDir = dirKeys[pathKey] as string;
            string dir = Path.Combine(contentRootDir, relativeDir);
            dir = Path.Combine(dir, "Images");
            if (!Directory.Exists(dir))
            {  // try to create
                // A failed create is ignored, and the Exists check below then returns an empty
                // string instead.
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch
                {
                }
            }
            // return the directory if it exists
            return (Directory.Exists(dir) ? dir : string.Empty);
        }

        private string ImageDirectory
        {
            get
            {
                string imageDir = string.Empty;

                // get the current path key
                int index = comboBoxPathKey.SelectedIndex;
                // first index in combo box corresponds to the same path key as the parent
                if (index == -1 || (!topLevelGroup && index == 0))
                {
                    if (ancestorPathKey != null && ancestorPathKey.Trim().Length > 0)
                    {
                        imageDir = GetImageDirectory(ancestorPathKey);
                    }
                }
                else
                {
                    // Undoes the "same as parent" offset, so child index 2 reads dirKeys index 1.
                    if (!topLevelGroup)
                    { index--; }
                    imageDir = GetImageDirectory(dirKeys.GetKey(index) as string);
                }
                return imageDir;
            }
        }

        private string ImagePath
        {
            get
            {
                // Returns null when no picture is set, when no image directory could be resolved
                // or created, or when the file is missing there.
                if (currentImageFile.Length == 0)
                { return null; }
                string imageDir = ImageDirectory;
                if (string.IsNullOrEmpty(imageDir))
                { return null; }
                string imagePath = Path.Combine(imageDir, currentImageFile);
                if (!File.Exists(imagePath))
                { return null; }
                return imagePath;
            }
        }

        internal void SetDialogData(ComponentGroup componentGroup)
        {
            this.textBoxID.Text = componentGroup.Id.ToString();
            this.textBoxName.Text = componentGroup.Name;
            this.textBoxFilterKeywords.Text = componentGroup.SearchKey;
            if (componentGroup.PathKey != null && 0 < componentGroup.PathKey.Length)
            {
             // For a child group with dirKeys A, B and PathKey "B", IndexOfKey gives 1 and the
             // increment below makes it 2. An empty PathKey leaves -1, which a child group turns
             // into 0 (the parent entry), while a top-level group stays unselected with OK
             // disabled.
             this.comboBoxPathKey.SelectedIndex = dirKeys.IndexOfKey(componentGroup.PathKey);
            }
            /* if the group is a top-level group, both the dir keys and the path key to use */
            /* combo boxes contain the same members. If the group is a child group, the path */
            /* key combo box contains exactly one more member, namely "same as */
            /* parent". That same-as-parent member is at index zero, so the selected item needs */
            /* increment with child groups. */
            if (!topLevelGroup)
            {
                this.comboBoxPathKey.SelectedIndex++;
            }
            // Recorded after the programmatic selection. Setting SelectedIndex from code does not
            // raise SelectionChangeCommitted, so loading never triggers the confirmation prompt.
            selectedItemIndex = this.comboBoxPathKey.SelectedIndex;
            // Must be set before reading ImagePath, which combines it with the directory of the
            // selected path key.
            currentImageFile = componentGroup.Picture;
            string imagePath = ImagePath;
            if (imagePath != null)
            {
                this.pictureBox.SetImage(imagePath);
            }
            // Points the picture control at the same directory, so the control works in the
            // directory of the selected path key.
            this.pictureBox.ImageDirectory = this.ImageDirectory;
        }

        internal ComponentGroup GetDialogData()
        {
            // A new object is built, so the source group is left unchanged when the validator
            // rejects the edit or the dialog is cancelled.
            ComponentGroup group = new ComponentGroup();
            group.Id = sourceComponentGroup.Id;
            group.Name = this.textBoxName.Text.Trim();
            group.ParentGroupId = sourceComponentGroup.ParentGroupId;
            group.SearchKey = this.textBoxFilterKeywords.Text.Trim();
            // if there's not one more member in the path key combo box, then use the directory key selected
            if (topLevelGroup)
            {
                // Requires a selection, since GetKey(-1) would throw; ValidateData keeps OK
                // disabled while SelectedIndex is -1.
                group.PathKey = dirKeys.GetKey(comboBoxPathKey.SelectedIndex) as string;
            }
            else
            {
                /* if index is zero, then since there's one more member in the path key than in
                 * the dir keys, this group should use its parent's path key; so set the path key to
                 * empty */
                if (comboBoxPathKey.SelectedIndex == 0)
                { group.PathKey = string.Empty; }
                else
                { group.PathKey = dirKeys.GetKey(comboBoxPathKey.SelectedIndex - 1) as string; }
            }
            // Reduces a full path from a new pick to its file name, so "C:\Pics\g.png" becomes
            // "g.png"; a bare stored name passes through unchanged.
            group.Picture = Path.GetFileName(currentImageFile);
            return group;
        }

        /// <summary>
        /// buttonOK has no designer DialogResult, so the dialog closes only when this handler sets
        /// OK. None keeps it open for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            ComponentGroup group = GetDialogData();
            bool result = (dataValidator != null);
            if (!result)
            {
                DialogResult = DialogResult.None;
                return;
            }
            result = dataValidator(sourceComponentGroup, group, this);
            // copy members not in the dialog
            group.ParentGroupId = sourceComponentGroup.ParentGroupId;
            DialogResult = (result ? DialogResult.OK : DialogResult.None);
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            SetOKButtonStatus();
        }

        /// <summary>
        /// Fires only for user changes. Yes keeps the new key, repoints the picture control and
        /// rechecks OK; No restores the previous entry. The current image file name is kept either
        /// way, and the image is not reloaded.
        /// </summary>
        private void comboBoxPathKey_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (selectedItemIndex != comboBoxPathKey.SelectedIndex)
            {
                ComponentMessageBox messageBox = new ComponentMessageBox();
                DialogResult result =
                    messageBox.ShowMessageBox(
                        this /*owningWindow*/,
                        null /*parms*/,
                        "ConfirmPathKeyChange" /*resSubstring*/,
                        null /* dataObject */,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                    );
                if (DialogResult.Yes == result)
                {
                    this.pictureBox.ImageDirectory = this.ImageDirectory;
                    selectedItemIndex = comboBoxPathKey.SelectedIndex;
                    SetOKButtonStatus();
                }
                else
                {
                    comboBoxPathKey.SelectedIndex = selectedItemIndex;
                }
            }
        }

        private void OnNewImageSelected(string imagePath)
        {
            UtilityClass.GuardAgainstNullOrEmptyString("imagePath", imagePath);
            currentImageFile = imagePath.Trim();
        }
        #endregion	/* public creation methods only used by ComponentGroupEditForm */

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentGroupEditForm));
            this.textBoxFilterKeywords = new System.Windows.Forms.TextBox();
            this.labelFilterKeywords = new System.Windows.Forms.Label();
            this.comboBoxPathKey = new System.Windows.Forms.ComboBox();
            this.labelPathKey = new System.Windows.Forms.Label();
            this.labelImage = new System.Windows.Forms.Label();
            this.pictureBox = new Autodesk.ADT.AecDtlDbUI.Components.Controls.GroupImageControl();
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.labelID = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxFilterKeywords
            // 
            resources.ApplyResources(this.textBoxFilterKeywords, "textBoxFilterKeywords");
            this.textBoxFilterKeywords.Name = "textBoxFilterKeywords";
            // 
            // labelFilterKeywords
            // 
            resources.ApplyResources(this.labelFilterKeywords, "labelFilterKeywords");
            this.labelFilterKeywords.Name = "labelFilterKeywords";
            // 
            // comboBoxPathKey
            // 
            resources.ApplyResources(this.comboBoxPathKey, "comboBoxPathKey");
            this.comboBoxPathKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPathKey.Name = "comboBoxPathKey";
            this.comboBoxPathKey.SelectionChangeCommitted += new System.EventHandler(this.comboBoxPathKey_SelectionChangeCommitted);
            // 
            // labelPathKey
            // 
            resources.ApplyResources(this.labelPathKey, "labelPathKey");
            this.labelPathKey.Name = "labelPathKey";
            // 
            // labelImage
            // 
            resources.ApplyResources(this.labelImage, "labelImage");
            this.labelImage.Name = "labelImage";
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.ImageDirectory = "";
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxID
            // 
            resources.ApplyResources(this.textBoxID, "textBoxID");
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            // 
            // ComponentGroupEditForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxFilterKeywords);
            this.Controls.Add(this.labelFilterKeywords);
            this.Controls.Add(this.comboBoxPathKey);
            this.Controls.Add(this.labelPathKey);
            this.Controls.Add(this.labelImage);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.labelID);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComponentGroupEditForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
