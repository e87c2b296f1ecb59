/*
 * Common base for the keynote dialogs, built on DtlDialogBase. Its constructor sets a default
 * client size and loads the shared window icon from this form's resources, and the derived keynote
 * dialogs such as the copy-count and fingerprint forms inherit both.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
	/// <summary>
	/// Summary description for DtlKeynoteDialogBase.
	/// </summary>
	public class DtlKeynoteDialogBase : DtlDialogBase
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Forms Designer

		public  DtlKeynoteDialogBase()
		{
			InitializeComponent();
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
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtlKeynoteDialogBase));
			this.SuspendLayout();
			// 
			// DtlKeynoteDialogBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DtlKeynoteDialogBase";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
