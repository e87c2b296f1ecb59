using System.Drawing;
using System.ComponentModel;
using Autodesk.ADT.AecDtlDbUI.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
	/// <summary>
	/// Summary description for DtlComponentDialogBase.
	/// </summary>
	public class DtlComponentDialogBase:DtlDialogBase
	{
		#region public Attributes

		/// <summary>
		/// Through InitializeComponent, every derived dialog gets the same client size and the icon
		/// built from the detail_manager_32 resource.
		/// </summary>
		public DtlComponentDialogBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The flag goes to DtlDialogBase. Setup is otherwise the same as the default constructor.
		/// </summary>
		public DtlComponentDialogBase(bool useDefaultProcessDialogKeyMethod)
			: base(useDefaultProcessDialogKeyMethod)
		{
			InitializeComponent();
		}
        #endregion

		#region InitializeComponent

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtlComponentDialogBase));
			this.SuspendLayout();
			// 
			// DtlComponentDialogBase
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.ClientSize = new Size(292, 266);
			Bitmap icon = new Bitmap((Bitmap)resources.GetObject("detail_manager_32"));
			this.Icon = Icon.FromHandle(icon.GetHicon());
			this.Name = "DtlComponentDialogBase";
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		#endregion
	}
}
