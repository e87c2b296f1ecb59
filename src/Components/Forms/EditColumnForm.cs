using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Views;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
	#region Class EditColumnForm
	/// <summary>
	/// Dialog to edit the display name of a column.
	/// </summary>
	public class EditColumnForm : DtlComponentDialogBase
	{
		#region Properties
		/// <summary>
		/// column display name
		/// </summary>
		internal string ColumnDisplayName
		{
			// The name is trimmed on every read, so "  Width " comes back as "Width".
			get
			{   return textBoxDisplayName.Text.Trim();   }
		}

		/// <summary>
		/// column field name
		/// </summary>
		internal string ColumnGlobalName
		{
			get
			{   return columnGlobalName;   }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EditColumnForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="_columnGlobalName">the column field name</param>
		/// <param name="_currentColumnName">the current column display name</param>
		internal EditColumnForm(string _columnGlobalName, string _currentColumnName):base(false)
		{
			// Required for Windows Form Designer support.
			InitializeComponent();

			// OK starts disabled. Setting the display name below fires TextChanged, which
			// re-enables OK when that name is not blank.
			buttonOK.Enabled = false;
			currentColumnName = _currentColumnName;
			columnGlobalName = _columnGlobalName;
			// The field name must be filled before the display name, because the TextChanged
			// raised next checks both boxes.
			textBoxFieldName.Text = columnGlobalName;
			textBoxDisplayName.Text = currentColumnName;
		}
		#endregion

		#region Implementation of abstract method
		/// <summary>
		/// Validate input data when click "OK" button
		/// </summary>
		protected override bool ValidateData()
		{
			// Clicking OK rechecks the same rule that drives the live enabling of OK.
			return ValidateInput();
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// text box's textchanged event handler
		/// </summary>
		private void textBoxNewName_TextChanged(object sender, System.EventArgs e)
		{
			buttonOK.Enabled = ValidateInput();
		}

		/// <summary>
		/// Validate the column name and description dialog's input
		/// </summary>
		/// <returns>Succeed of failed</returns>
		private bool ValidateInput()
		{
			// Both names are trimmed, so whitespace counts as empty. For example "   " trims to
			// length 0 and OK stays disabled. The field box is read-only, so it changes only in
			// the constructor.
			if( textBoxDisplayName.Text.Trim().Length <= 0 || textBoxFieldName.Text.Trim().Length <= 0)
				return false;
			else
				return true;
		}
		#endregion

		#region Fileds
		readonly private string currentColumnName;
		readonly private string columnGlobalName;
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region UI declaration
		/// <summary>
		/// editbox to retrieve the display name
		/// </summary>
		private TextBox textBoxDisplayName;
		private Label labelDisplayName;
		private DtlButton buttonCancel;
		private DtlButton buttonOK;
		private TextBox textBoxFieldName;
		private Label labelFieldName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditColumnForm));
			this.textBoxDisplayName = new System.Windows.Forms.TextBox();
			this.labelDisplayName = new System.Windows.Forms.Label();
			this.buttonCancel = new DtlButton();
			this.buttonOK = new DtlButton();
			this.textBoxFieldName = new System.Windows.Forms.TextBox();
			this.labelFieldName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxDisplayName
			// 
			resources.ApplyResources(this.textBoxDisplayName, "textBoxDisplayName");
			this.textBoxDisplayName.Name = "textBoxDisplayName";
			this.textBoxDisplayName.TextChanged += new System.EventHandler(this.textBoxNewName_TextChanged);
			// 
			// labelDisplayName
			// 
			resources.ApplyResources(this.labelDisplayName, "labelDisplayName");
			this.labelDisplayName.Name = "labelDisplayName";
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
			// textBoxFieldName
			// 
			resources.ApplyResources(this.textBoxFieldName, "textBoxFieldName");
			this.textBoxFieldName.Name = "textBoxFieldName";
			this.textBoxFieldName.ReadOnly = true;
			// 
			// labelFieldName
			// 
			resources.ApplyResources(this.labelFieldName, "labelFieldName");
			this.labelFieldName.Name = "labelFieldName";
			// 
			// EditColumnForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.textBoxDisplayName);
			this.Controls.Add(this.labelDisplayName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxFieldName);
			this.Controls.Add(this.labelFieldName);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditColumnForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
	#endregion
}
