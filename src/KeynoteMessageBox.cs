/*
 * Gives the shared message-box base the keynote string resources and default caption, and adds a
 * save-changes prompt that turns the user's button choice into a SaveDataAction.
 */
using Autodesk.ADT.AecDtlDbLib.Utility;
using Autodesk.ADT.AecDtlDbUI;

internal class  KeynoteMessageBox : MessageBoxBase
{
	protected override System.Resources.ResourceManager  ResourceManagerImp
	{
		get
		{
			// Each read of this property builds a new resource manager instead of reusing one.
			return new Autodesk.ADT.AecDtlDbUI.Keynotes.KeynoteStringResourceManager();
		}
	}

	protected override string DefaultCaptionKey
	{
		get
		{
			return "KeynoteEditorKeynoteEditorApplicationName";
		}
	}

	public SaveDataAction AskToSaveUserData(System.Windows.Forms.Form parentForm, string dbPath, bool cancelable)
	{
		UtilityClass.GuardAgainstNullOrEmptyString("dpPath", dbPath);
		
		string[] messageParams = new string[1];
		messageParams[0] = dbPath;
	
		System.Windows.Forms.MessageBoxButtons buttons;

		if (cancelable)
		{
			buttons = System.Windows.Forms.MessageBoxButtons.YesNoCancel;
		}
		else
		{
			buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
		}


		// A null caption key makes the base class use DefaultCaptionKey, and dbPath fills the
		// message's only format placeholder.
		System.Windows.Forms.DialogResult choice = ShowMessageBox(parentForm, null, "CofirmSaveChangesToDatabase",
			messageParams, buttons, System.Windows.Forms.MessageBoxIcon.Exclamation);			

		if (choice == System.Windows.Forms.DialogResult.Cancel)
		{
			return SaveDataAction.Cancel;
		}
		else if (choice == System.Windows.Forms.DialogResult.Yes)
		{
			return SaveDataAction.Save;
		}
		else if (choice == System.Windows.Forms.DialogResult.No)
		{
			return SaveDataAction.DoNotSave;
		}
		else
		{
			// Any result other than Cancel, Yes or No ends up as Unknown.
			return SaveDataAction.Unknown;
		}
	}
}
