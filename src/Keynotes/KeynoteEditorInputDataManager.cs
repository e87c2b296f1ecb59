using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes
{
    using System;
	using System.Windows.Forms;
	using Autodesk.ADT.AecDtlDbLib;
	using Autodesk.ADT.AecDtlDbLib.Keynotes;
	using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;

	/// <summary>
    /// Contains methods used to handle Add/Edit operations on Keynotes Database nodes.
	/// 
	/// EditKeynote and AddKeynote methods take the element currently selected in the tree view
	/// and return new Keynote objects created by the edit/add dialog forms. The input keynotes
	/// passed to the edit/add forms are the selected keynote and a new keynote respectively.
	/// These methods always return null on cancel by user.
	/// 
	/// EditKeynoteGroup and AddKeynoteGroup behave exactly the same way as EditKeynote and AddKeynote methods
	/// with same arguments/results. Only difference is that groups are being created/edited instead of keynotes.
	/// </summary>
	internal class KeynoteEditorInputDataManager 
	{
		DataGraph dataGraph = null; // data store currently in use
		DtlObject currentObject = null;

		/// <summary>
		/// Default constructor. The DataGraph property must be set before use.
		/// </summary>
		internal KeynoteEditorInputDataManager() {}

		internal DataGraph DataGraph
		{
			get
			{
				return dataGraph;
			}
			set
			{
				dataGraph = value;
			}
		}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="_dataGraph"></param>
		internal KeynoteEditorInputDataManager(DataGraph _dataGraph)
		{
			if (_dataGraph == null) throw new ArgumentNullException();
			dataGraph = _dataGraph;
		}

		/// <summary>
		/// Method to edit an existing Keynote. 
		/// </summary>
		/// <param name="_currentObject">The element selected in the Tree View</param>
		/// <returns>KeynoteObject being edited</returns>
		internal Keynote EditKeynote(DtlObject _currentObject)
		{
			if (dataGraph == null) return null;
			if (!(_currentObject is Keynote)) return null;
			currentObject = _currentObject;
			Keynote inputKeynote = (currentObject as Keynote);

			using KeynoteEditForm retrieveData = new KeynoteEditForm(inputKeynote, new KeynoteDataValidator(this.ModifiedKeynoteDataValidator));
			DialogResult dialogResult = retrieveData.ShowDialog();
			if (dialogResult != DialogResult.OK) return null;

			return retrieveData.GetDialogData();
		}

		/// <summary>
		/// Method to add a new Keynote. 
		/// </summary>
		/// <param name="_currentObject">The element selected in the Tree View</param>
		/// <returns>new Keynote added to database</returns>
		internal Keynote AddKeynote(DtlObject _currentObject)
		{
			if (dataGraph == null) return null;
			currentObject = _currentObject;

			Keynote inputKeynote = new Keynote();
			// The new id is one above the largest existing leaf id. For example, 41 gives 42.
			// NewKeynoteDataValidator rejects an id at or below that maximum.
			inputKeynote.Id = dataGraph.GetMaxLeafID() + 1;
			
			using KeynoteEditForm retrieveData = new KeynoteEditForm(inputKeynote, new KeynoteDataValidator(this.NewKeynoteDataValidator));
			DialogResult dialogResult = retrieveData.RunAddDialog();
			if (dialogResult != DialogResult.OK) return null;
		
			return retrieveData.GetDialogData();
		}

		/// <summary>
		/// Method to edit an existing KeynoteGroup. 
		/// </summary>
		/// <param name="_currentObject">The element selected in the Tree View</param>
		/// <returns>KeynoteObject being edited</returns>
		internal KeynoteGroup EditKeynoteGroup(DtlObject _currentObject)
		{
			if (dataGraph == null) return null;
			if (!(_currentObject is KeynoteGroup)) return null;
			currentObject = _currentObject;
			KeynoteGroup inputGroup = (currentObject as KeynoteGroup);

			using KeynoteGroupEditForm retrieveData = new KeynoteGroupEditForm(inputGroup, new KeynoteGroupDataValidator(this.ModifiedKeynoteGroupValidator));
			DialogResult dialogResult = retrieveData.RunEditDialog();
			if (dialogResult != DialogResult.OK) return null;

			return retrieveData.GetDialogData();
		}

		/// <summary>
		/// Method to add a new KeynoteGroup. 
		/// </summary>
		/// <param name="_currentObject">The element selected in the Tree View</param>
		/// <returns>new Keynote added to database</returns>
		internal KeynoteGroup AddKeynoteGroup(DtlObject _currentObject)
		{
			if (dataGraph == null) return null;
			currentObject = _currentObject;

			KeynoteGroup inputGroup = new KeynoteGroup();
			// The new id is one above the largest existing group id, which
			// NewKeynoteGroupValidator requires.
			inputGroup.Id = dataGraph.GetMaxGroupID()+ 1;

			using KeynoteGroupEditForm retrieveData = new KeynoteGroupEditForm(inputGroup, new KeynoteGroupDataValidator(this.NewKeynoteGroupValidator));
			DialogResult dialogResult = retrieveData.RunAddDialog();
			if (dialogResult != DialogResult.OK) return null;

			return retrieveData.GetDialogData();
		}

		// Method to validate user input data when editing existing Keynote.
		private bool ModifiedKeynoteDataValidator(Keynote inputKeynote, Keynote outputKeynote, IWin32Window parentWindow)
		{
			if (inputKeynote == null || outputKeynote == null) throw new ArgumentNullException();

			string outputKeynoteKey = (outputKeynote.Key).Trim();
			string inputKeynoteKey = (inputKeynote.Key).Trim();

			bool valid = true;
			string errorMessageResourceKey = null;
			
			// Finally check for duplicate Key
			if (inputKeynoteKey != outputKeynoteKey &&
			   dataGraph.FindLeafNode( outputKeynoteKey) != null)
			{
				errorMessageResourceKey = "ErrorMessageDuplicateKey";
				valid = false;
			}
			
			if (!valid) ShowErrorMessage(parentWindow, errorMessageResourceKey);
			return valid;
		}

		// Method to validate user input data when adding a new Keynote.
		private bool NewKeynoteDataValidator(Keynote inputKeynote, Keynote outputKeynote, IWin32Window parentWindow)
		{
			// Unlike the other validators, this one also requires a parent window.
			if (inputKeynote == null || outputKeynote == null || parentWindow == null) throw new ArgumentNullException();

			bool valid = true; // be optimistic
			string errorMessageResourceKey = null;

			// Finally check for duplicate Key
			if (dataGraph.FindLeafNode(outputKeynote.Key) != null)
			{
				errorMessageResourceKey = "ErrorMessageDuplicateKey";
				valid = false;
			}

			// Id is assigned automatically; reject silently if it is not above the current maximum
			int maxKeynoteID = dataGraph.GetMaxLeafID();
			// This check runs before the duplicate message, so a stale id returns false with no
			// message shown.
			if (outputKeynote.Id <= maxKeynoteID)
			{
				return false;
			}

			if (!valid) ShowErrorMessage(parentWindow, errorMessageResourceKey);
			return valid;
		}

		// Method to validate user input data when editing existing KeynoteGroup.
		private bool ModifiedKeynoteGroupValidator(KeynoteGroup inputGroup, KeynoteGroup outputGroup, IWin32Window parentWindow)
		{
			if (inputGroup == null || outputGroup == null) throw new ArgumentNullException();

			string outputGroupName = (outputGroup.Name).Trim();
			string inputGroupName = (inputGroup.Name).Trim();

			bool valid = true;
			string errorMessageResourceKey = null;

			// Finally check for duplicate Name
			if (inputGroupName != outputGroupName &&
				dataGraph.FindGroupNode(outputGroupName) != null)
			{
				errorMessageResourceKey = "ErrorMessageDuplicateName";
				valid = false;
			}

			if (!valid) ShowErrorMessage(parentWindow, errorMessageResourceKey);
			return valid;
		}

		// Method to validate user input data when adding a new KeynoteGroup.
		private bool NewKeynoteGroupValidator(KeynoteGroup inputGroup, KeynoteGroup outputGroup, IWin32Window parentWindow)
		{
			if (inputGroup == null || outputGroup == null) throw new ArgumentNullException();

			bool valid = true; // be optimistic
			string errorMessageResourceKey = null;

			// Finally check for duplicate Name
			if (dataGraph.FindGroupNode(outputGroup.Name) != null)
			{
				errorMessageResourceKey = "ErrorMessageDuplicateName";
				valid = false;
			}

			// Id is assigned automatically; reject silently if it is not above the current maximum
			int maxGroupID = dataGraph.GetMaxGroupID();
			// A stale id returns false before any duplicate-name message is shown.
			if (outputGroup.Id <= maxGroupID)
			{
				return false;
			}

			if (!valid) ShowErrorMessage(parentWindow, errorMessageResourceKey);
			return valid;
		}

		/// <summary>
		/// Shows nothing unless both a window and a message key are given.
		/// </summary>
		private static void ShowErrorMessage(IWin32Window parentWindow, string errorMessageResourceKey)
		{
			if (parentWindow != null && errorMessageResourceKey != null)
			{
				new KeynoteMessageBox().ShowErrorMessageBox(parentWindow, errorMessageResourceKey);
			}
		}
	}
}
