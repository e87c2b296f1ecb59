/*
 * Static helpers that show the standard save-file and open-file dialogs for a keynote database.
 * They take the title, filter and suggested name from KeynoteStringResourceManager strings. Each
 * returns the chosen path, or null when the user does not confirm with OK.
 */
using System.Data;
using System.Text;
using System.Windows.Forms;



namespace Autodesk.ADT.AecDtlDbUI.Keynotes
{
	////////////////////////////////////////////////////////////////////
	/// UI class for keynote database.
	////////////////////////////////////////////////////////////////////
	internal class KeynoteUIUtilityClass
	{
		public static string NewKeynoteDatabaseLocationDialog()
		{
			KeynoteStringResourceManager rm = new KeynoteStringResourceManager();
			using SaveFileDialog dlg =  new SaveFileDialog();
			string strNewKeynoteDatabase = rm.GetString("NewKeynoteDatabase");
			dlg.Title = rm.GetString("FileNavCreateDatabaseTitle");
			dlg.Filter = rm.GetString("FileNavMSAccessFilesFilter");
			// The resource string only seeds the suggested file name; the returned FileName is
			// whatever full path the user confirms.
			dlg.FileName = strNewKeynoteDatabase;

			DialogResult result = dlg.ShowDialog();
			if (result != DialogResult.OK)
				return null;
			return dlg.FileName;
		}

		////////////////////////////////////////////////////////////////////
		/// Display a file open dialog to browse for a keynote database
		////////////////////////////////////////////////////////////////////
		public static string BrowseForDatabaseDialog()
		{
			KeynoteStringResourceManager rm = new KeynoteStringResourceManager();
			using OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = rm.GetString("FileNavSelectKeynoteDatabaseTitle");
			dlg.Filter = rm.GetString("FileNavMSAccessFilesFilter");
			dlg.FilterIndex = 0;
			// RestoreDirectory puts the process's current directory back after the user browses
			// elsewhere.
			dlg.RestoreDirectory = true;
			
			DialogResult result = dlg.ShowDialog();
			if (result != DialogResult.OK)
				return null;
			return dlg.FileName;
		}
	}
}
