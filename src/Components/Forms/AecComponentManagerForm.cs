/*
 * Exposes a ComponentManagerForm to outside callers through a small public surface: construction,
 * showing the dialog, help, the selection results and a few setters. Every member forwards to the
 * single form created in the constructor.
 */
using System;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;
using DataConstants = Autodesk.ADT.AecDtlDbLib.Constants.DataConstants;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using System.Collections.Specialized;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Utilities;
using CommonException = Autodesk.ADT.AecDtlDbLib.DBAccess.CommonException;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
    #region AecComponentManagerForm Class
    public class AecComponentManagerForm
    {
        private readonly ComponentManagerForm form;

        /// <summary>
        /// Private, so every instance is created with a form.
        /// </summary>
        private AecComponentManagerForm()
        {
        }

        public AecComponentManagerForm(String applicationName, String dbName, int tableID, int rowID, StringCollection databaseNames, bool managerMode, IComponentWizard iComponentWizard)
        {
            form = new ComponentManagerForm(applicationName, dbName,  tableID, rowID, databaseNames, managerMode, iComponentWizard);
        }

        /// <summary>
        /// Exposes the underlying form for callers that need it as a plain Form.
        /// </summary>
        public Form DialogForm
        {
            get
            {
                return this.form;
            }
        }

        /// <summary>
        /// A new DataGridKeynoteSelector is assigned on each call, just before the modal dialog
        /// opens.
        /// </summary>
        public DialogResult ShowDialog()
        {
            form.KeynoteSelector = new DataGridKeynoteSelector();
            return form.ShowDialog();
        }

        public void SetHelp(string topic)
        {
            form.SetHelp(topic);
        }

        /// <summary>
        /// Each Selected property reads the form at the moment it is called.
        /// </summary>
        public String SelectedDatabase
        {
            get
            {
                return form.SelectedDatabase;
            }
        }

        public int SelectedTable
        {
            get
            {
                return form.SelectedTable;
            }
        }

        public int SelectedRowID
        {
            get
            {
                return form.SelectedRowID;
            }
        }

        public String SelectedDatabaseGUID
        {
            get
            {
                return form.SelectedDatabaseGUID;
            }
        }

        /// <summary>
        /// Write-only; the value is handed straight to the form.
        /// </summary>
        public IDetailDataGridDragDrop DragDropManager
        {
            set
            {
                form.DragDropManager = value;
            }
        }

        public IDetailObjectImagePath ComponentImagePath
        {
            set
            {
                form.ComponentImagePath = value;
            }
        }

        /// <summary>
        /// Write-only; the collection is passed to the form as given.
        /// </summary>
        public StringCollection KeynoteDBList {
            set
            {
                form.KeynoteDBList = value;
            }
        }
    }

    #endregion
}
