/*
 * Modal dialog that asks for a copy count. Its number box starts at 1 and cannot go below 1. OK
 * stores that value for NumberOfCopies and closes with OK. Cancel, or Escape through CancelButton,
 * closes without storing anything, so the count stays at 0.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
    /// <summary>
	/// Summary description for CopySeriesForm.
	/// </summary>
	public class CopySeriesForm : DtlKeynoteDialogBase
	{
		private int result;

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;

		private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
		private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;
		private System.Windows.Forms.NumericUpDown numericUpDown;
        private System.Windows.Forms.Label labelNumberOfCopies;

		public CopySeriesForm()
		{
			InitializeComponent();

		}

        /// <summary>
        /// Reads 0 until OK is clicked, and at least 1 afterwards because of the number box's
        /// minimum.
        /// </summary>
        public int NumberOfCopies
        {
            get { return result; }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult is what closes the modal form and makes ShowDialog return OK to
			// the caller.
			result = (int) numericUpDown.Value;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
            }
			base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopySeriesForm));
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.labelNumberOfCopies = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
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
            // numericUpDown
            // 
            resources.ApplyResources(this.numericUpDown, "numericUpDown");
            this.numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelNumberOfCopies
            // 
            resources.ApplyResources(this.labelNumberOfCopies, "labelNumberOfCopies");
            this.labelNumberOfCopies.Name = "labelNumberOfCopies";
            // 
            // CopySeriesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(buttonCancel);
            this.Controls.Add(buttonOK);
            this.Controls.Add(numericUpDown);
            this.Controls.Add(labelNumberOfCopies);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CopySeriesForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
	}


}
