namespace Autodesk.ADT.AecDtlDbUI
{
	using System;
	using System.Windows.Forms;
	using System.Resources;

	/// <summary>
	/// Summary description for MessageBoxBase.
	/// </summary>
	internal abstract class MessageBoxBase
	{
        /// <summary>
        /// Used to access string resources.
        /// </summary>
		protected abstract ResourceManager  ResourceManagerImp { get; }

		/// <summary>
		/// If you call ShowMessageBox with a null caption key, then this is the
		/// default applicatoin name that is used.
		/// </summary>
		protected abstract string DefaultCaptionKey { get; }

		/// <summary>
		/// These overloads all show an OK button with the exclamation icon. A null caption key
		/// selects DefaultCaptionKey.
		/// </summary>
		public virtual DialogResult ShowErrorMessageBox(IWin32Window parent, string messageKey)
		{
			return this.ShowErrorMessageBox(parent, null, messageKey, null);
		}

		public virtual DialogResult ShowErrorMessageBox(IWin32Window parent, string captionKey, string messageKey)
		{
			return this.ShowErrorMessageBox(parent, captionKey, messageKey, null);
		}

		public virtual DialogResult ShowErrorMessageBox(IWin32Window parent, string captionKey, string formatKey, string[] formatParameters)
		{
			return this.ShowMessageBox(parent, captionKey, formatKey, formatParameters,
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		public virtual DialogResult ShowErrorMessageBox(IWin32Window parent, string formatKey, string[] formatParameters)
		{
			return this.ShowMessageBox(parent, null, formatKey, formatParameters,
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Gets a message based on a key and formatting arguments and
		/// returns a string to display.
		/// </summary>
		protected string FormatMessage(
			ResourceManager resource,
			string formatKey,
			string[] formatParameters)
		{
			string returnString = String.Empty;
			string messageString = resource.GetString(formatKey);

			// Without parameters the resource string is used verbatim, so literal braces in it are
			// not treated as placeholders.
			if (formatParameters == null  ||
				formatParameters.GetLength(0) == 0)
			{
				returnString =  messageString;
			}
			else
			{
				returnString = string.Format(messageString, formatParameters);
			}

			return returnString;
		}

		/// <param name="parent">Parent owner IWin32Window.</param>
		/// <param name="captionKey">The key for the caption string. If this is null, then the
		/// default caption is used (DefaultCaptionKey).</param>
		/// <param name="formatKey">The key name in the resource for the format string (the message).</param>
		/// <param name="formatParameters">String array of format parameters. If this is null or
		/// empty, then no formatting is done and the format string is used directly in the message box.</param>
		/// <param name="buttons">MessageBoxButtons to use.</param>
		/// <param name="icon">MessageBoxIcon to use.</param>
		public DialogResult ShowMessageBox(
			IWin32Window parent,
			string captionKey,
			string formatKey,
			string[] formatParameters,
			MessageBoxButtons buttons,
			MessageBoxIcon icon)
		{

			// The resource manager is fetched once per call. The keynote override creates a new
			// instance on every access.
			ResourceManager resMgr = this.ResourceManagerImp;

			// null caption key means: use DefaultCaptionKey
			string caption = resMgr.GetString(captionKey == null ? this.DefaultCaptionKey : captionKey);
			string format = resMgr.GetString(formatKey);
			string msgbody = String.Empty;

			if (formatParameters == null ||
				formatParameters.GetLength(0) == 0)
			{
				msgbody = format;
			}
			else
			{
				// Throws FormatException if the resource text refers to more placeholders than
				// parameters supplied.
				msgbody = String.Format(format, formatParameters);
			}

			return System.Windows.Forms.MessageBox.Show(parent, msgbody, caption, buttons, icon);
		}
	}
}
