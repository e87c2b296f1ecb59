using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
	/// <summary>
	/// Summary description for AecKeynoteDialog.
	/// </summary>
	public class AecKeynoteDialog
	{

		/// <summary>
		/// Assigned only by the public constructors. Every member below forwards to this one
		/// KeynoteDialog.
		/// </summary>
		private readonly KeynoteDialog form;

		// hide default ctor - client can not instantiate
		private AecKeynoteDialog()
		{
		}

		/// <summary>
		/// Allows client to instantiate an AecKeynoteDialog with the ability to specify if keynote group nodes can be selected
		/// </summary>
		/// <param name="canSelectGroup"> Whether the user can select keynote groups </param>
		public AecKeynoteDialog(string dbName, string key, StringCollection dbs, bool canSelectGroup)
		{
			// canSelectGroup is passed through unchanged. The 3-argument constructor leaves the
			// choice to KeynoteDialog's own default.
			form = new KeynoteDialog(dbName, key, dbs, canSelectGroup);
		}

		/// <summary>
		/// Allows client to instantiate an AecKeynoteDialog.
		/// By default, it will allow keynote groups to be selected.
		/// </summary>
		public AecKeynoteDialog(string dbName, string key, StringCollection dbs)
		{
			form = new KeynoteDialog(dbName, key, dbs);
		}

		/// <summary>
		/// Gives parent form access to the dialog form
		/// </summary>
		public Form DialogForm
		{
			get
			{
				// Yields null if the wrapped dialog is not a Form.
				return form as Form;
			}
		}

		/// <summary>
		///  Used to pass to the calling application
		/// </summary>
		public DialogResult ShowDialog()
		{
			// Modal. The selection getters below are meant to be read after this returns.
			return form.ShowDialog();
		}

		/// <summary>
		/// Gets the selected keynote or keynote group.  User can select either and OK or just close the dialog.
		/// </summary>
		public DtlObject GetSelectedObject()
		{
			return form.GetSelectedObject();
		}

		/// <summary>
		/// Gets the selected key or name.  User can select either and OK or just close the dialog.
		/// </summary>
		public string GetSelectedKeyOrName()
		{
			return form.GetSelectedKeyOrName();
		}

		/// <summary>
		///  Gets the selected keynotes.
		/// </summary>
		public System.Collections.ArrayList GetSelectedKeynotes()
		{
			return form.GetSelectedKeynotes();
		}

		/// <summary>
		/// Gets the Guid or the Display name of the last used database
		/// </summary>
		/// <param name="getGuid">True for Guid, False for Display name</param>
		/// <returns>The guid/display name of database corrersponding to the keynote</returns>
		public string GetLastUsedDb(bool getGuid)
		{
			// true returns the database Guid, false its display name.
			return form.GetLastUsedDb(getGuid);
		}

		/// <summary>
		///  Used to set the help topic file
		/// </summary>
		public void SetHelp(string topic)
		{
			form.SetHelp(topic);
		}
	}
}
