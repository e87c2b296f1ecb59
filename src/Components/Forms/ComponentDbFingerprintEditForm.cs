/*
 * Edits a DtlDbFingerprint in a modal dialog. The caller assigns Fingerprint, and can also set
 * ImageDirectory and pass the two dates through the second constructor. OnLoad copies the
 * fingerprint's text fields into the text boxes and shows its picture if the file exists, and the
 * OK handler writes the edited text and any newly chosen image name back into the same object. The
 * picture control reports new selections through its newImageSelected event, which only records a
 * file name until OK. Escape or Cancel close the dialog without touching the fingerprint.
 */
using System;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbLib.Utility;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Connection;
using System.IO;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
	/// <summary>
	/// Fingerprint must be set before the form is shown, because OnLoad and the OK handler
	/// dereference it without a null check.
	/// </summary>
	public class ComponentDbFingerprintEditForm : DtlComponentDialogBase
	{
        private DtlDbFingerprint fingerprint;
        /// <summary>
        /// Holds the file name of an image picked during this session. It stays null until a pick,
        /// so OK leaves the existing Picture untouched.
        /// </summary>
        private string newPicture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private TextBox textBoxVersion;
        private TextBox textBoxDateModified;
        private TextBox textBoxDateCreated;
        private TextBox textBoxURL;
        private TextBox textBoxAutor;
        private TextBox textBoxDescription;
        private TextBox textBoxDisplayName;
        private TextBox textBoxGUID;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelDateModified;
        private System.Windows.Forms.Label labelDateCreated;
        private System.Windows.Forms.Label labelURL;
        private System.Windows.Forms.Label ImagelabelDBImange;
        private GroupImageControl pictureBoxDbImage;
        private System.Windows.Forms.Label labelAuthor;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelDisplayName;
        private System.Windows.Forms.Label labelGUID;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
        private Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;
      
        public ComponentDbFingerprintEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
            
			InitializeComponent();
			// Subscribed after InitializeComponent because the picture control only exists once
			// the designer code has run.
			this.pictureBoxDbImage.newImageSelected += new NewImageSelectedEventHandler(this.OnNewImageSelected);
        }

        #region method members
        public ComponentDbFingerprintEditForm(DateTime dateCreated, DateTime dateModified)
            : this()
        {
            
            // Only this constructor fills the read-only date boxes; the parameterless one leaves
            // them blank.
            this.textBoxDateCreated.Text = dateCreated.ToShortDateString();
            this.textBoxDateModified.Text = dateModified.ToShortDateString();
        }

		private void OnNewImageSelected ( string imagePath )
		{
			UtilityClass.GuardAgainstNullOrEmptyString ( "imagePath", imagePath );

			// Only the bare file name is kept, for example "C:\Pics\db.png" becomes "db.png", and it
			// reaches the fingerprint on OK. ImagePath later resolves it against the picture
			// control's ImageDirectory.
			newPicture = Path.GetFileName ( imagePath );
		}

		private string ImagePath 
		{
			get
			{
				// A null, empty or whitespace Picture, a null directory or a missing file each
				// yield null, so OnLoad skips loading rather than failing.
				if ( fingerprint.Picture == null || fingerprint.Picture.Trim().Length == 0 )
				{return null;}
				string imageDir = this.pictureBoxDbImage.ImageDirectory;
				if ( imageDir == null )
				{return null;}
				string imagePath = Path.Combine ( imageDir, fingerprint.Picture );
				if ( ! File.Exists (imagePath) )
				{return null;}
				return imagePath;
			}
		}
        /// <summary>
        /// Must be set before the form loads, since OnLoad resolves the existing picture against
        /// the control's directory.
        /// </summary>
        public string ImageDirectory 
        {
            set
            { this.pictureBoxDbImage.ImageDirectory = value; }
		}

		#endregion

		#region properties

		public DtlDbFingerprint Fingerprint 
		{
			get
			{return fingerprint;}
			set
			{fingerprint = value;}
		}

		#endregion

		#region event handlers

		private void buttonOK_Click ( object sender, EventArgs e)
		{
            // Dates are not copied here. Picture changes only when a new image was selected.
            if (newPicture != null)
                fingerprint.Picture = newPicture;
            fingerprint.Guid = this.textBoxGUID.Text;
            fingerprint.Author = this.textBoxAutor.Text;
            fingerprint.Description = this.textBoxDescription.Text;
            fingerprint.DisplayName = this.textBoxDisplayName.Text;
            fingerprint.Version = this.textBoxVersion.Text;
            fingerprint.Url = this.textBoxURL.Text;

            DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
		}


		#endregion

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape is consumed here and sets Cancel, which closes the modal dialog without
			// running the OK handler, so the fingerprint is unchanged.
			if ( keyData == Keys.Escape )
			{
				this.DialogResult = DialogResult.Cancel;
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}



		protected override void OnLoad(EventArgs e)
		{
            base.OnLoad(e);
            // The text boxes are filled in OnLoad rather than the constructor, so a Fingerprint
            // assigned after construction is still displayed.
            this.textBoxGUID.Text = fingerprint.Guid;
            this.textBoxAutor.Text = fingerprint.Author;
            this.textBoxDescription.Text = fingerprint.Description;
            this.textBoxDisplayName.Text = fingerprint.DisplayName;
            this.textBoxURL.Text = fingerprint.Url;
            this.textBoxVersion.Text = fingerprint.Version;

			string imgPath = ImagePath;
			if( imgPath != null && imgPath.Trim().Length > 0)
			{
				// Image.FromFile keeps the file open until the image is disposed with the form.
				pictureBoxDbImage.Image = System.Drawing.Image.FromFile( imgPath );
			}
		}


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
				// Disposes the image held by the picture control, releasing the file handle from
				// Image.FromFile before the base form is torn down.
				pictureBoxDbImage.Image?.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentDbFingerprintEditForm));
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.textBoxDateModified = new System.Windows.Forms.TextBox();
            this.textBoxDateCreated = new System.Windows.Forms.TextBox();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.textBoxAutor = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxDisplayName = new System.Windows.Forms.TextBox();
            this.textBoxGUID = new System.Windows.Forms.TextBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelDateModified = new System.Windows.Forms.Label();
            this.labelDateCreated = new System.Windows.Forms.Label();
            this.labelURL = new System.Windows.Forms.Label();
            this.ImagelabelDBImange = new System.Windows.Forms.Label();
            this.pictureBoxDbImage = new Autodesk.ADT.AecDtlDbUI.Components.Controls.GroupImageControl();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.labelGUID = new System.Windows.Forms.Label();
            this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxVersion
            // 
            resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
            this.textBoxVersion.Name = "textBoxVersion";
            // 
            // textBoxDateModified
            // 
            resources.ApplyResources(this.textBoxDateModified, "textBoxDateModified");
            this.textBoxDateModified.Name = "textBoxDateModified";
            this.textBoxDateModified.ReadOnly = true;
            // 
            // textBoxDateCreated
            // 
            resources.ApplyResources(this.textBoxDateCreated, "textBoxDateCreated");
            this.textBoxDateCreated.Name = "textBoxDateCreated";
            this.textBoxDateCreated.ReadOnly = true;
            // 
            // textBoxURL
            // 
            resources.ApplyResources(this.textBoxURL, "textBoxURL");
            this.textBoxURL.Name = "textBoxURL";
            // 
            // textBoxAutor
            // 
            resources.ApplyResources(this.textBoxAutor, "textBoxAutor");
            this.textBoxAutor.Name = "textBoxAutor";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // textBoxDisplayName
            // 
            resources.ApplyResources(this.textBoxDisplayName, "textBoxDisplayName");
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            // 
            // textBoxGUID
            // 
            resources.ApplyResources(this.textBoxGUID, "textBoxGUID");
            this.textBoxGUID.Name = "textBoxGUID";
            this.textBoxGUID.ReadOnly = true;
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // labelDateModified
            // 
            resources.ApplyResources(this.labelDateModified, "labelDateModified");
            this.labelDateModified.Name = "labelDateModified";
            // 
            // labelDateCreated
            // 
            resources.ApplyResources(this.labelDateCreated, "labelDateCreated");
            this.labelDateCreated.Name = "labelDateCreated";
            // 
            // labelURL
            // 
            resources.ApplyResources(this.labelURL, "labelURL");
            this.labelURL.Name = "labelURL";
            // 
            // ImagelabelDBImange
            // 
            resources.ApplyResources(this.ImagelabelDBImange, "ImagelabelDBImange");
            this.ImagelabelDBImange.Name = "ImagelabelDBImange";
            // 
            // pictureBoxDbImage
            // 
            this.pictureBoxDbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxDbImage.ImageDirectory = "";
            resources.ApplyResources(this.pictureBoxDbImage, "pictureBoxDbImage");
            this.pictureBoxDbImage.Name = "pictureBoxDbImage";
            this.pictureBoxDbImage.TabStop = false;
            // 
            // labelAuthor
            // 
            resources.ApplyResources(this.labelAuthor, "labelAuthor");
            this.labelAuthor.Name = "labelAuthor";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelDisplayName
            // 
            resources.ApplyResources(this.labelDisplayName, "labelDisplayName");
            this.labelDisplayName.Name = "labelDisplayName";
            // 
            // labelGUID
            // 
            resources.ApplyResources(this.labelGUID, "labelGUID");
            this.labelGUID.Name = "labelGUID";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ComponentDbFingerprintEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxVersion);
            this.Controls.Add(this.textBoxDateModified);
            this.Controls.Add(this.textBoxDateCreated);
            this.Controls.Add(this.textBoxURL);
            this.Controls.Add(this.textBoxAutor);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxDisplayName);
            this.Controls.Add(this.textBoxGUID);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelDateModified);
            this.Controls.Add(this.labelDateCreated);
            this.Controls.Add(this.labelURL);
            this.Controls.Add(this.ImagelabelDBImange);
            this.Controls.Add(this.pictureBoxDbImage);
            this.Controls.Add(this.labelAuthor);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelDisplayName);
            this.Controls.Add(this.labelGUID);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComponentDbFingerprintEditForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDbImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
