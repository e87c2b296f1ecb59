/*
 * Modal editor for a keynote database fingerprint's GUID, author, description and display name.
 * The caller assigns Fingerprint before showing the form, and this fills the four text boxes. OK
 * writes the boxes back into the stored fingerprint. Cancel or Escape closes without writing
 * anything back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
	internal class KeynoteDbFingerprintEditForm : DtlKeynoteDialogBase
	{
		private DtlDbFingerprint fingerprint;
		
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TextBox textBoxAutor;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.TextBox textBoxDisplayName;
		private System.Windows.Forms.TextBox textBoxGUID;
	
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelDisplayName;
		private System.Windows.Forms.Label labelGUID;
					private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
					private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;

		public KeynoteDbFingerprintEditForm() 
		{
			InitializeComponent();
			// When OsUtilities reports AtLeastEng7, the form's size is adjusted for the sizing
			// border width once the controls exist.
			if (OsUtilities.GetOsVersion() == OsUtilities.OsVersion.AtLeastEng7)
				OsUtilities.AdjustForSizingBorderWidth(this, false, true);
		}

		public DtlDbFingerprint Fingerprint
		{
			get 
			{
				return fingerprint;
			}
			set 
			{
				// The value must not be null, because its properties are read right away to fill
				// the text boxes.
				fingerprint = value;
                textBoxGUID.Text = fingerprint.Guid;
                textBoxAutor.Text = fingerprint.Author;
                textBoxDescription.Text = fingerprint.Description;
                textBoxDisplayName.Text = fingerprint.DisplayName;

			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Each text box is copied back as typed, with no checks, so any text is stored,
			// including an empty GUID.
			fingerprint.Guid =			textBoxGUID.Text;
			fingerprint.Author =		textBoxAutor.Text;				
			fingerprint.Description =	textBoxDescription.Text;		
			fingerprint.DisplayName =	textBoxDisplayName.Text;

			DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click( object sender, System.EventArgs e )
		{
		}

		protected override bool ProcessDialogKey( Keys keyData )
		{
			if ( Keys.Escape == keyData )
			{
				// Escape is handled here: the form closes with Cancel, and returning true marks
				// the key as handled so the base class does not process it as well.
				this.DialogResult = DialogResult.Cancel;
				return true;
			}
			return base.ProcessDialogKey( keyData );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( KeynoteDbFingerprintEditForm ) );
            this.textBoxAutor = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxDisplayName = new System.Windows.Forms.TextBox();
            this.textBoxGUID = new System.Windows.Forms.TextBox();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.labelGUID = new System.Windows.Forms.Label();
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.SuspendLayout();
            // 
            // textBoxAutor
            // 
            resources.ApplyResources( this.textBoxAutor, "textBoxAutor" );
            this.textBoxAutor.Name = "textBoxAutor";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources( this.textBoxDescription, "textBoxDescription" );
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // textBoxDisplayName
            // 
            resources.ApplyResources( this.textBoxDisplayName, "textBoxDisplayName" );
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            // 
            // textBoxGUID
            // 
            resources.ApplyResources( this.textBoxGUID, "textBoxGUID" );
            this.textBoxGUID.Name = "textBoxGUID";
            // 
            // labelAuthor
            // 
            resources.ApplyResources( this.labelAuthor, "labelAuthor" );
            this.labelAuthor.Name = "labelAuthor";
            // 
            // labelDescription
            // 
            resources.ApplyResources( this.labelDescription, "labelDescription" );
            this.labelDescription.Name = "labelDescription";
            // 
            // labelDisplayName
            // 
            resources.ApplyResources( this.labelDisplayName, "labelDisplayName" );
            this.labelDisplayName.Name = "labelDisplayName";
            // 
            // labelGUID
            // 
            resources.ApplyResources( this.labelGUID, "labelGUID" );
            this.labelGUID.Name = "labelGUID";
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // KeynoteDbFingerprintEditForm
            // 
            resources.ApplyResources( this, "$this" );
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.textBoxAutor );
            this.Controls.Add( this.textBoxDescription );
            this.Controls.Add( this.textBoxDisplayName );
            this.Controls.Add( this.textBoxGUID );
            this.Controls.Add( this.labelAuthor );
            this.Controls.Add( this.labelDescription );
            this.Controls.Add( this.labelDisplayName );
            this.Controls.Add( this.labelGUID );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeynoteDbFingerprintEditForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout( false );
            this.PerformLayout();

		}
		#endregion

		#endregion

	}
}
