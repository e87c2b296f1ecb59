/*
 * A dialog that collects a new column's field name, display name, data type and length. Every text
 * or type change reruns the same three checks, and OK is enabled only when all of them pass.
 * Callers set ColmumnNameMap and ColumnDisplayNames before showing it, then read the results
 * through ColumnName, ColumnDisplayName, ColumnType and ColumnLength.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
    public class NewColumnForm : DtlComponentDialogBase
    {
        /// <summary>
        /// Looked up by the upper-cased field name to suggest a display name; null turns the lookup
        /// off.
        /// </summary>
        private StringDictionary columnNameMap;
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.TextBox textBoxDisplayName;
        private System.Windows.Forms.Label labelDiplayName;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;
        private System.Windows.Forms.TextBox textBoxFieldLength;
        private System.Windows.Forms.Label labelColumnLength;
        private System.Windows.Forms.ComboBox comboBoxFieldType;
        private System.Windows.Forms.Label labelColumnType;
        private System.Windows.Forms.TextBox textBoxFieldName;
        private System.Windows.Forms.Label labelName;

        /// <summary>
        /// Held upper-case so a display name that differs only in case still counts as a duplicate.
        /// </summary>
        private StringCollection columnDisplayNames = new StringCollection();

        public NewColumnForm()
        {
            InitializeComponent();
            // Moving from -1 to 0 fires comboBoxFieldType_SelectedIndexChanged, which enables the
            // length box with 50 in it.
            comboBoxFieldType.SelectedIndex = 0;
            buttonOK.Enabled = false;      
        }

        protected override bool ValidateData()
        {
            return ValidateInput();
        }

        public StringDictionary ColmumnNameMap
        {
            set { columnNameMap = value; }
        }

        public StringCollection ColumnDisplayNames
        {
            set
            {
                // Setting replaces the whole list; null leaves it empty.
                columnDisplayNames.Clear();
                if (value != null)
                {
                    foreach (string name in value)
                        columnDisplayNames.Add(name.ToUpper());
                }
            }
        }

        public string ColumnType
        {
            get
            {
                // Cases must follow the order of the four combo items loaded from resources; -1
                // gives an empty string.
                switch (comboBoxFieldType.SelectedIndex)
                {
                    case 0:
                        return "DBTYPE_WVARCHAR";
                    case 1:
                        return "DBTYPE_WLONGVARCHAR";
                    case 2:
                        return "DBTYPE_I4";
                    case 3:
                        return "DBTYPE_R8";
                    default:
                        return string.Empty;
                }
            }
        }

        public string ColumnName
        {
            get { return textBoxFieldName.Text.Trim(); }
        }

        public string ColumnDisplayName
        {
            get { return textBoxDisplayName.Text.Trim(); }
        }

        public int ColumnLength
        {
            // Read this only for index 0: other types clear the box, and Convert.ToInt32 throws on
            // an empty string.
            get { return System.Convert.ToInt32(textBoxFieldLength.Text.Trim()); }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
           
        }

        private void textBoxFieldLength_TextChanged(object sender, System.EventArgs e)
        {
            buttonOK.Enabled = ValidateInput();
        }

        private bool ValidateInput()
        {
            // Short-circuits, so a bad field name skips the length and display-name checks.
            return (ValidateFieldNameInput() &&
                    ValidateFieldLengthInput() &&
                    ValidateDisplayNameInput());
        }

        private bool ValidateFieldLengthInput()
        {
            // Only the text type at index 0 has a length to check.
            if (comboBoxFieldType.SelectedIndex != 0)
                return true;

            // Stays -1 when parsing throws, so "", "1.3456" or an overflow fail the range test;
            // "300" parses but exceeds 255, while "50" passes.
            int fieldLength = -1;
            try
            {
                fieldLength = System.Convert.ToInt32(textBoxFieldLength.Text.Trim());
            }
            catch (SystemException)
            {
                // ignore any exceptions due to invalid strings '1.3456'
            }
            return (fieldLength > 0 && fieldLength <= 255);
        }

        private bool ValidateFieldNameInput()
        {
            string fieldName = textBoxFieldName.Text.Trim(); ;
            // Besides being non-empty, the name must pass the database layer's bad-character
            // check.
            return (fieldName.Length > 0 && Autodesk.ADT.AecDtlDbLib.DBAccess.DataBaseAccessManagerBase.CheckDBObjectNameForBadCharacters(fieldName));
        }

        private bool ValidateDisplayNameInput()
        {
            string displayName = textBoxDisplayName.Text.Trim();
            if (displayName.Length == 0)
                return false;
            // "Width" is rejected when "WIDTH" is already in the list.
            return !(columnDisplayNames.Contains(displayName.ToUpper()));
        }

        private void comboBoxFieldType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The type change resets the length text and then revalidates, since the length rule
            // depends on the type.
            if (comboBoxFieldType.SelectedIndex == 0)
            {
                textBoxFieldLength.Enabled = true;
                textBoxFieldLength.Text = "50";
            }
            else
            {
                textBoxFieldLength.Enabled = false;
                textBoxFieldLength.Text = string.Empty;
            }
            buttonOK.Enabled = ValidateInput();
        }

        private void textBoxFieldName_TextChanged(object sender, System.EventArgs e)
        {
            buttonOK.Enabled = ValidateInput();
        }

        private void textBoxFieldName_Leave(object sender, System.EventArgs e)
        {
            // Runs when focus leaves the name box: a valid name found in the map overwrites any
            // display name typed so far, and that change revalidates through
            // textBoxDisplayName_TextChanged.
            if (ValidateFieldNameInput() && columnNameMap != null)
            {
                string fieldName = textBoxFieldName.Text.Trim().ToUpper();
                string displayName = columnNameMap[fieldName];
                if (displayName != null)
                {
                    textBoxDisplayName.Text = displayName;
                }
            }
        }

        private void textBoxDisplayName_TextChanged(object sender, EventArgs e)
        {
            buttonOK.Enabled = ValidateInput();
        }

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

        #region Designer generated code
        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewColumnForm));
            this.textBoxDisplayName = new System.Windows.Forms.TextBox();
            this.labelDiplayName = new System.Windows.Forms.Label();
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.textBoxFieldLength = new System.Windows.Forms.TextBox();
            this.labelColumnLength = new System.Windows.Forms.Label();
            this.comboBoxFieldType = new System.Windows.Forms.ComboBox();
            this.labelColumnType = new System.Windows.Forms.Label();
            this.textBoxFieldName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxDisplayName
            // 
            resources.ApplyResources(this.textBoxDisplayName, "textBoxDisplayName");
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            this.textBoxDisplayName.TextChanged += new System.EventHandler(this.textBoxDisplayName_TextChanged);
            // 
            // labelDiplayName
            // 
            resources.ApplyResources(this.labelDiplayName, "labelDiplayName");
            this.labelDiplayName.Name = "labelDiplayName";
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
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxFieldLength
            // 
            resources.ApplyResources(this.textBoxFieldLength, "textBoxFieldLength");
            this.textBoxFieldLength.Name = "textBoxFieldLength";
            this.textBoxFieldLength.TextChanged += new System.EventHandler(this.textBoxFieldLength_TextChanged);
            // 
            // labelColumnLength
            // 
            resources.ApplyResources(this.labelColumnLength, "labelColumnLength");
            this.labelColumnLength.Name = "labelColumnLength";
            // 
            // comboBoxFieldType
            // 
            resources.ApplyResources(this.comboBoxFieldType, "comboBoxFieldType");
            this.comboBoxFieldType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFieldType.Items.AddRange(new object[] {
            resources.GetString("comboBoxFieldType.Items"),
            resources.GetString("comboBoxFieldType.Items1"),
            resources.GetString("comboBoxFieldType.Items2"),
            resources.GetString("comboBoxFieldType.Items3")});
            this.comboBoxFieldType.Name = "comboBoxFieldType";
            this.comboBoxFieldType.SelectedIndexChanged += new System.EventHandler(this.comboBoxFieldType_SelectedIndexChanged);
            // 
            // labelColumnType
            // 
            resources.ApplyResources(this.labelColumnType, "labelColumnType");
            this.labelColumnType.Name = "labelColumnType";
            // 
            // textBoxFieldName
            // 
            resources.ApplyResources(this.textBoxFieldName, "textBoxFieldName");
            this.textBoxFieldName.Name = "textBoxFieldName";
            this.textBoxFieldName.Leave += new System.EventHandler(this.textBoxFieldName_Leave);
            this.textBoxFieldName.TextChanged += new System.EventHandler(this.textBoxFieldName_TextChanged);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // NewColumnForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxDisplayName);
            this.Controls.Add(this.labelDiplayName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxFieldLength);
            this.Controls.Add(this.labelColumnLength);
            this.Controls.Add(this.comboBoxFieldType);
            this.Controls.Add(this.labelColumnType);
            this.Controls.Add(this.textBoxFieldName);
            this.Controls.Add(this.labelName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewColumnForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
