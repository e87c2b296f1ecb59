namespace Autodesk.ADT.AecDtlDbUI
{
	using System;
	using Microsoft.Win32;
	using System.Reflection;
	using System.Collections;
	
	/// <summary>
	/// Stores and reads persisted form data (such as form locations) in the
	/// current user's registry.
	/// 
	/// The key path includes the registry section, the assembly version and name and the
	/// dialog name. A concrete persistence mechanism is expected to extend or use JUST the
	/// write/read methods (since they do not contain form identifying data).
    /// </summary>
	public class FormPersistenceManager
	{
		protected IFormPersistedData data = null;

		#region constructors/destructor

		private FormPersistenceManager()
		{
		}

		/// <summary>
		/// Stays empty until SetRegistrySection is called. Managers built before that call get no
		/// key, and their reads and writes return false.
		/// </summary>
		static string registryParentSection = String.Empty;

		internal FormPersistenceManager(string dialogName)
		{
			if ( registryParentSection == null || registryParentSection.Length == 0 )
			{
				registryKey = null;
				return;
			}
			
			Assembly assem = Assembly.GetExecutingAssembly();
			Version ver = assem.GetName().Version;

			// The path is HKCU\section\Major.Minor\AssemblyName\dialogName. For example, version
			// 3.1 gives section\3.1\Name\dialog, so each major or minor version keeps its own
			// positions.
			string keyPath = string.Format(
				"{0}\\{1}.{2}\\{3}\\{4}",

				registryParentSection, 
				ver.Major.ToString(), 
				ver.Minor.ToString(),
				assem.GetName().Name, 
				dialogName);

			registryKey = Registry.CurrentUser.CreateSubKey(keyPath);

		}

		/// <summary>
		/// The finalizer is the only place where the key is closed.
		/// </summary>
		~FormPersistenceManager()
		{
			if (registryKey != null)
				registryKey.Close();
		}

		#endregion constructors/destructor

		public static void SetRegistrySection(string section)
		{
			registryParentSection = section;
		}

		#region Public Interface

		public IFormPersistedData Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}


		#endregion

		#region IPersists Members

		Microsoft.Win32.RegistryKey registryKey;

		/// <summary>
		/// Writes each entry as a named value. Data must be set before this is called, or a
		/// NullReferenceException follows.
		/// </summary>
		internal virtual bool WriteData()
		{
			// Assume it always succeeds
			
			if ( registryKey == null ) return false;

			SortedList dataToWrite = data.GetData();
			
			for (int i = 0; i < dataToWrite.Count; i++ )
				registryKey.SetValue( dataToWrite.GetKey(i) as string, dataToWrite.GetByIndex(i));

			return true;
		}


		internal virtual bool ReadData()
		{
			if ( registryKey == null ) return false;

			SortedList dataRead = new SortedList();
			
			string[] keyValueNames = registryKey.GetValueNames();
			
			// An empty key means nothing has been saved yet, so data is left untouched.
			if  (keyValueNames.GetLength(0) == 0 )
				return false;
			
			for (int i = 0; i < keyValueNames.GetLength(0); i++ )
				dataRead.Add(keyValueNames[i], registryKey.GetValue(keyValueNames[i]));

			data.SetData(dataRead);
			
			return true;
		}

		#endregion
	}
}
