/*
 * A small modal dialog for naming a view. With an empty starting name it proposes the first
 * resource prefix plus counter that no existing name takes; otherwise it shows the given name for
 * renaming. On an OK close it trims the typed name and rejects it if it is empty or clashes,
 * ignoring case, with the supplied names. The caller then reads the result through GetViewName.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Controls;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form
{
	/// <summary>
	/// Summary description for NewViewForm.
	/// </summary>
	public class NewViewForm : Autodesk.ADT.AecDtlDbUI.Components.Forms.DtlComponentDialogBase
	{
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Names the typed name must not clash with; set only by the two-argument constructor.
        /// </summary>
        private StringCollection currentNames;
        private System.Windows.Forms.TextBox NewViewName;
        private System.Windows.Forms.Label label1;
        private DtlButton buttonCancel;
        private DtlButton buttonOK;
        /// <summary>
        /// The name the dialog opened with; closing with it unchanged skips the clash check.
        /// </summary>
        private string currentName;

        /// <summary>
        /// constructor
        /// </summary>
		public NewViewForm()
		{
			InitializeComponent();
		}
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="names">the existing names</param>
        /// <param name="name">the existing name</param>
        public NewViewForm(StringCollection names, string name)
        {
            InitializeComponent();
            currentNames = names;
            // Empty means a new view: a default name and the new-view title are used, otherwise
            // the dialog is in rename mode.
            if (name.Length == 0)
            {
                SetInitialName();
            }
            else
            {
                WizardStringResourceManager resMgr = new WizardStringResourceManager();
                this.NewViewName.Text = name;
                currentName = name;
                this.Text = resMgr.GetString("ChangeViewName");
            }
            // Puts the caret in the name box when the dialog opens.
            NewViewName.Select();
        }

        /// <summary>
        /// get the view name
        /// </summary>
        /// <returns>the view name</returns>
        public string GetViewName()
        {
            return this.NewViewName.Text;
        }

        /// <summary>
        /// Pick an initial name that is unique among the existing names
        /// </summary>
        private void SetInitialName()
        {
            WizardStringResourceManager resMgr = new WizardStringResourceManager();
            this.Text = resMgr.GetString("NewViewNameTitle");
            int i = 1;
            string name = resMgr.GetString("NewViewName") + i.ToString();

            bool foundName = false;

            // Counts up until a free name appears: with prefix P and existing names P1 and p2, it
            // tries P1, then P2 (case is ignored), and settles on P3.
            for (;;)
            {
                foreach (string s in currentNames)
                {
                    if (String.Compare(name, s, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        foundName = true;
                        break;
                    }
                }
                if (!foundName)
                {
                    this.NewViewName.Text = name;
                    currentName = name;
                    break;
                }
                // Cleared before the next candidate; otherwise each later name would also count as
                // taken.
                foundName = false;
                ++i;
                name = resMgr.GetString("NewViewName") + i.ToString();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked, so Cancel always closes; setting e.Cancel keeps the dialog open.
            if (this.DialogResult == DialogResult.OK)
            {
                WizardStringResourceManager resMgr = new WizardStringResourceManager();
                // Trimmed text is what gets checked and written back, so GetViewName returns it
                // without outer spaces.
                string candidateName = this.NewViewName.Text.Trim();
                if (candidateName.Length == 0)
                {
                    MessageBox.Show(resMgr.GetString("NoEmptyName"), resMgr.GetString("InvalidInput"));
                    e.Cancel = true;
                }

                // An exact, case-sensitive match with the starting name.
                if (currentName == candidateName)
                    return;     // our name is still valid

                foreach (string s in currentNames)
                {
                    if (String.Compare(candidateName, s, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        MessageBox.Show(resMgr.GetString("NameMustBeUnique"), resMgr.GetString("InvalidInput"));
                        e.Cancel = true;
                    }
                }
                // Refocuses the box so the user can correct the name when the close was cancelled.
                this.NewViewName.Text = candidateName;
                this.NewViewName.Select();
            }
        }
        /// <summary>
        /// clean up
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Enter and Esc map to OK and Cancel, whose DialogResult closes the modal form and reaches
        /// OnFormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewViewForm));
            this.NewViewName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.SuspendLayout();
            // 
            // NewViewName
            // 
            resources.ApplyResources(this.NewViewName, "NewViewName");
            this.NewViewName.Name = "NewViewName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // 
            // NewViewForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.ClientSize = new System.Drawing.Size(358, 96);
            this.MaximumSize = new Size();
            this.MinimumSize = new Size();
            this.AutoSize = true;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.NewViewName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewViewForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
