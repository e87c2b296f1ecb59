using System;
using System.Drawing;
using System.Windows.Forms;

// Import Help
using System.Runtime.InteropServices;
using Sys = System;

namespace Autodesk.ADT.AecDtlDbUI.Forms
{
	/// <summary>
	/// Summary description for DTLDialogBase.
	/// </summary>
	public class DtlDialogBase : System.Windows.Forms.Form
	{

		// New calss HelpManager with which you can show help.
		// Avtocad and WorkBench have a different implementation of this method.
		class HelpManager
		{
			/// <summary>
			/// Handle specific implementation of acadHelp.
			/// </summary>
			[DllImport("accore.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			static extern bool acedHelp(string file, string topic, int command);
			[DllImport("AecSystemTools.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			static extern bool doWBHelp(string file, string topic);


			public void Show(string topic, System.Windows.Forms.Form parent)
			{ 
				if (IsAcad)
				{
					// Only the topic is chosen here; the file argument is always null.
					acedHelp(null, topic, 0);
				}
				else
				{
					doWBHelp(null, topic);
				}
			}    

			private static bool IsAcad
		    {
				get
				{
					// Any host executable not named acad.exe, in any letter case, goes to
					// doWBHelp.
					return System.Windows.Forms.Application.ExecutablePath.EndsWith("acad.exe", StringComparison.OrdinalIgnoreCase);
				}
			}

		}


		bool useDefaultProcessDialogKeyMethod = true;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DtlDialogBase()
		{
			InitializeComponent();
		}

        public DtlDialogBase(bool _useDefaultProcessDialogKeyMethod)
            : this()
        {
            this.useDefaultProcessDialogKeyMethod = _useDefaultProcessDialogKeyMethod;
        }

        /// <summary>
        /// Sets the help topic to open when the dialog's help button is presssed.
        /// </summary>
        /// <param name="topic"> The topic to open. </param>
        public void SetHelp(string topic)
        {
			m_strTopic = topic;
			// Each call subscribes OnHelp again, so call this once per dialog or help opens once
			// per call.
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelp);
        }


		/// <summary>
		/// This method is called when components are intialized.  Override this 
		/// method in derived classes to retrieve data and set up event handlers.
		/// </summary>
		/// <returns> 
		/// Returns True if some data has changed and needs to be saved.  Returns
		/// False otherwise.
		/// </returns>
		/// 
		protected virtual bool InitializeFormEvents()
		{
			return true;
		}

		/// <summary>
		/// This method determines if the data is valid or not.  Override in derived
		/// classes.
		/// <returns>
		/// Returns False if invalid data is detected or True if the data is valid.
		/// </returns>
		/// </summary>
		protected virtual bool ValidateData()
		{
			return true;
		}

		/// Determines the optimum base unit for measuring ScaleBase using the
		/// system font.
		/// <remarks> WinAutoCAD 2008 has a bug, in which when the application is closed 
		/// the system will try to re-calculate the AutoScaleBaseSize.
		/// so, in AutoScaleBaseSize we return a fixed size to the system to prevent re-calculate. fix for BUG# 222228</remarks>
		public override Size AutoScaleBaseSize
		{
			get
			{
				// With AutoScaleDimensions of 6F by 13F this returns a fixed Size of 6 by 13,
				// whatever the system font.
				return AutoScaleDimensions.ToSize();//this is the fixed size.
			}
		}

        /// <summary>
        /// Display context help for this dialog.
        /// </summary>
        protected void ShowDialogHelp()
        {
            Help.Show(m_strTopic, this);
        }


        /// <summary>
        /// Displays the help file.
        /// </summary>
		protected void OnHelp(object sender, System.Windows.Forms.HelpEventArgs args)
		{
			Help.Show(m_strTopic, this);
		}



		/// <summary>
		/// F1 anywhere in a dialog with a topic opens help: Mono raises HelpRequested on the
		/// focused control alone and does not pass it up to the form as Windows does.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F1 && m_strTopic != null)
			{
				ShowDialogHelp();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Store the realtive position and size of this Dialog.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			FormPersistedData infoToSave = new FormPersistedData();
			infoToSave.Rectangle = new System.Drawing.Rectangle(	this.Left, 
					this.Top, this.Width, this.Height);
			// Settings are keyed by Name, so two dialogs with the same Name read and overwrite one
			// saved rectangle.
			FormPersistenceManager fpmgr = new FormPersistenceManager( this.Name );
			fpmgr.Data = infoToSave;
			fpmgr.WriteData();
		}

		/// <summary>
		/// Restore the position and size of this Dialog from the last saved settings.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			FormPersistedData savedData = new FormPersistedData();
			FormPersistenceManager fpmgr = new FormPersistenceManager( this.Name );
			fpmgr.Data = savedData;
			// If nothing is saved or the read fails, the designer position and size stay.
			if( false == fpmgr.ReadData() )
				return;

			this.Top = savedData.Rectangle.Top;
			this.Left = savedData.Rectangle.Left;
			this.Width = savedData.Rectangle.Width;
			this.Height = savedData.Rectangle.Height;
		}

		/// <summary>
		/// By default the process dialog key will close the dialog if a 
		/// DialogResult.CANCEL button exists.  This override forces this
		/// behavior even when the dialog doesn't have a DialogResult.CANCEL
		/// button.  The secondary behavior is that the enter key will close
		/// the dialog if ValidateData returns True.  This closing will only
		/// happen if the Enter key is not the default acceptance key.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			// Only dialogs built with the constructor that takes false get the custom Escape and
			// Enter handling below.
			if (useDefaultProcessDialogKeyMethod) { return base.ProcessDialogKey(keyData); }

			if (keyData == Keys.Escape)
			{
				// Setting DialogResult on a modal dialog closes it, so Escape cancels even when no
				// button has DialogResult.Cancel.
				this.DialogResult = DialogResult.Cancel;
				return true;
			}
			else if (keyData == Keys.Enter) 
			{
				System.Windows.Forms.Control c = this.ActiveControl;
				if (c is IButtonControl)
				{
					IButtonControl b = c as IButtonControl;
					// Enter on a focused Cancel button cancels without calling ValidateData.
					if (b.DialogResult == DialogResult.Cancel)
					{
						this.DialogResult = DialogResult.Cancel;
						return true;
					}
				}

				bool acceptEnter = ValidateData();
				if (acceptEnter && c is System.Windows.Forms.TextBox)
				{
					System.Windows.Forms.TextBox tb = c as System.Windows.Forms.TextBox;
					// A multiline text box that accepts Return keeps Enter as a newline, so the
					// key falls through to the base handling instead of closing.
					if (tb.AcceptsReturn) { acceptEnter = false; }
				}

				if (acceptEnter)
				{
					this.DialogResult = DialogResult.OK;
					return true;
				}
				else
				{
					// Invalid data leaves Enter to the base handling, so the dialog stays open
					// unless that handling closes it.
					return base.ProcessDialogKey(keyData);
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		#region Help


		private static HelpManager _help;

		private static HelpManager Help
		{
			get
			{
				// One HelpManager is shared by all dialogs and created on the first help request.
				if (_help == null)
				{
					_help = new HelpManager();
				}
				return _help;
			}
		}
		#endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        /// <summary>
        /// Null until SetHelp runs, and ShowDialogHelp passes it on as is.
        /// </summary>
        protected string m_strTopic;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // DtlDialogBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new  System.Drawing.Size(292, 266);
            this.Name = "DtlDialogBase";
            this.ResumeLayout( false );
        }
		#endregion

        private System.ComponentModel.IContainer components;
	}
}
