using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Keynotes;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard {
		/// <summary> Kinds of detail components. </summary>
        public enum ComponentType { 
            /// <summary> A Stamp type component. </summary>
			Stamp = 0, 
			/// <summary> A Book End type component. </summary>
			BookEnd, 
			/// <summary> A LinearArray type component. </summary>
			LinearArray, 
			/// <summary> A Surface type component. </summary>
			Surface ,
			/// <summary> A Surface Linetype type component. </summary>
			SurfaceLinetype,
			/// <summary> A Surface Top type component. </summary>
			SurfaceTop
		}
}
namespace Autodesk.ADT.AecDtlDbUI {
		/// <summary> Result of saving data. </summary>
		public enum SaveDataResult { 
			/// <summary> Data has been saved. </summary> 
			Saved=0,
			/// <summary> There is no data to be saved. </summary> 
			NoDataToSave, 
			/// <summary> Saving the data failed. </summary> 
			Failed, 
			/// <summary> Saving the data was canceled. </summary> 
			Canceled, 
			/// <summary> The result of data saving is unknown. </summary> 
			Unknown 
		}
}
namespace Autodesk.ADT.AecDtlDbUI.Components.Controls {
		/// <summary> Representing a save action. </summary>
        internal enum SaveCurrentTableDataOption {
            /// <summary> Save the changes made to the current table. </summary>
            SaveChanges = 0,
            /// <summary> Ignore the changes made to the current data base. </summary>
            IgnoreChanges, 
            /// <summary> Continue working with the current database and discard any requested change. </summary>
            KeepWorkingWithCurrentTable }
    }
namespace Autodesk.ADT.AecDtlDbUI {
		/// <summary> Result from saving the current table data that determines how the calling routine should proceed
		/// with the current data base. </summary>
		public enum SaveDataAction {
			/// <summary> The data has been saved or there is no data to save. </summary>
			Save=0, 
			/// <summary> The data has not been saved, but the user wants to continue. </summary>
			DoNotSave, 
			/// <summary> The user canceled the action. </summary>
			Cancel, 
			/// <summary> Unknown action.</summary>
			Unknown 
		}
}
