/*
 * Coordinates adding, editing and moving components and component groups across an in-memory
 * DataGraph, a wizard or edit dialog, and the database named by dataBaseName. Each operation opens
 * its own ComponentDbManager connection, reads what the wizard or dialog needs, lets the user make
 * changes, then writes the result and disconnects. The wizard, graph, fingerprint and database
 * name are supplied through the constructors and setters before use, and the add and edit methods
 * return null when the graph is unset. Callers get back the new or changed object, or null or
 * false when the user cancels or no connection opens. The group dialogs receive the private group
 * validators as callbacks, which check names and ids against the DataGraph.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Utility;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using Autodesk.ADT.AecDtlDbLib.Components.Data;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using CommonException = Autodesk.ADT.AecDtlDbLib.DBAccess.CommonException;
using Component = Autodesk.ADT.AecDtlDbLib.Components.Component;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
    internal class ComponentEditorInputDataManager
    {
        /// <summary>
        /// Supplies the largest leaf and group ids used to number new objects, and the group lookup
        /// used for duplicate names.
        /// </summary>
        DataGraph dataGraph;
        /// <summary>
        /// Passed to every ComponentDbManager this class creates; it is set only through the
        /// DataBaseName setter.
        /// </summary>
        string dataBaseName;
        /// <summary>
        /// Holds the object most recently passed to an add or edit method; later steps of that same
        /// call read it back.
        /// </summary>
        DtlObject currentObject;
        IComponentWizard iComponentWizard;
        /// <summary>
        /// Its Fingerprint value is passed to both the add and edit component wizards.
        /// </summary>
        DtlDbFingerprint fingerprint;


        /// <summary>
        /// Leaves the graph unset, so DataGraph must be assigned before the add and edit methods
        /// will do anything other than return null.
        /// </summary>
        internal ComponentEditorInputDataManager(IComponentWizard compWizard)
        {
            iComponentWizard = compWizard;
        }
        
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
        /// Rejects a null graph up front, unlike the other constructor.
        /// </summary>
        internal ComponentEditorInputDataManager(DataGraph _dataGraph, IComponentWizard compWizard)
        {
            UtilityClass.GuardAgainstNullArguments("_dataGraph", _dataGraph);

            iComponentWizard = compWizard;

            dataGraph = _dataGraph;
        }

        /// <summary>
        /// Write-only; nothing outside this class can read the fingerprint back.
        /// </summary>
        internal DtlDbFingerprint Fingerprint
        {
            set
            {
                fingerprint = value;
            }
        }

        internal string DataBaseName
        {
            set
            {
                dataBaseName = value;
            }
        }

        /// <summary>
        /// Reloads the component by id, hands a clone to the wizard together with the table's
        /// existing columns, and after a successful wizard saves the record and appends any new
        /// columns. Returns null when the graph, wizard or fingerprint is missing, the object is
        /// not a Component, no connection opens, the record is not found, or the wizard or column
        /// append reports failure.
        /// </summary>
        internal Component EditComponent(DtlObject _currentObject)
        {
            UtilityClass.GuardAgainstNullArguments("_currentObject", _currentObject);

            if (dataGraph == null || iComponentWizard == null || fingerprint == null)
            {
                return null;
            }

            if (!(_currentObject is Component))
            {
                return null;
            }

            currentObject = _currentObject;

            // This first connection is used only for reading and is closed before the wizard is
            // shown.
            DataBaseAccessManagerBase dbAccess = new ComponentDbManager(dataBaseName);
            SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
            if (sqliteConnection == null)
            {
                return null; // no database
            }

            // The record is read from the database by id, so the wizard edits the stored data
            // rather than the object that was passed in.
            Component orginalComponent = (((ComponentDbManager)dbAccess).GetComponent(currentObject.Id));

            if (orginalComponent == null)
            {
                dbAccess.Disconnect();
                return null;
            }

            // The wizard is given the result of Clone, not the object returned by GetComponent.
            Component component = orginalComponent.Clone() as Component;

            // The column info is read before disconnecting, so the wizard can tell existing
            // columns apart from the ones it adds.
            string tableName = component.TableName;
            ColumnDataContainer columnInfo = dbAccess.GetColumnInfo(tableName);
            dbAccess.Disconnect();

            XMLManager xmlManager = new XMLManager();
            xmlManager.SetExistingColumnInfo(columnInfo);
            // The wizard may replace the component through the ref argument; a false result skips
            // all writes and leads to a null return.
            bool retVal = iComponentWizard.RunEditComponentWizard(fingerprint.Fingerprint, xmlManager, ref component);
            if (retVal)
            {
                ColumnDataContainer wizardAddedColumns = xmlManager.GetWizardAddedColumns();

                // A second connection is opened for the writes, since the first one was closed
                // before the wizard ran.
                dbAccess = new ComponentDbManager(dataBaseName);
                sqliteConnection = dbAccess.EstablishConnection();
                if (sqliteConnection == null)
                {
                    // Returning here discards the wizard's changes without saving them.
                    return null; // no database
                }

                ((ComponentDbManager)dbAccess).UpdateComponentRecordData(component);

                StringCollection columnNamesGenerated = new StringCollection();
                if (wizardAddedColumns.Count > 0)
                {
                    // AppendColumns fills columnNamesGenerated, and each name it produces is
                    // passed twice to SetColumnDisplayData. If it returns false, the record update
                    // above stays written but the method still returns null.
                    retVal = dbAccess.AppendColumns(component.TableName, wizardAddedColumns, columnNamesGenerated);
                    if (retVal)
                    {
                        int componentID = component.Id;
                        foreach (string newColumnName in columnNamesGenerated)
                        {
                            ((ComponentDbManager)dbAccess).SetColumnDisplayData(componentID, newColumnName, newColumnName);
                        }
                    }
                }
                dbAccess.Disconnect();
            }

            // retVal holds either the wizard's result or, when columns were appended, the result
            // of AppendColumns.
            if (retVal == false)
            {
                return null;
            }

            return component;
        }

        /// <summary>
        /// The new id is one above the graph's largest leaf id, raised to 100001 when that is not
        /// above 100000. For example, a largest id of 57 gives 58, which becomes 100001, while
        /// 100004 gives 100005. The parent is the selected group, or the parent of the selected
        /// component, and any other object type returns null.
        /// </summary>
        internal Component AddComponent(DtlObject _currentObject)
        {
            UtilityClass.GuardAgainstNullArguments("_currentObject", _currentObject);

            if (dataGraph == null)
            {
                return null;
            }

            currentObject = _currentObject;

            Component newComponentData = new Component();
            newComponentData.Id = dataGraph.GetMaxLeafID() + 1;
            if (newComponentData.Id <= 100000)
            {
                newComponentData.Id = 100001;
            }
            if (_currentObject is ComponentGroup)
            {
                newComponentData.ParentGroupId = ((ComponentGroup)_currentObject).Id;
            }
            else if (_currentObject is Component)
            {
                newComponentData.ParentGroupId = ((Component)_currentObject).ParentGroupId;
            }
            else
            {
                return null; // error
            }

            // The wizard starts from the standard size-table columns only, because no table exists
            // yet for the new component.
            XMLManager xmlManager = new XMLManager();
            xmlManager.SetExistingColumnInfo(SizeTableColumnInfoContainer.StandardColumnInfo);


            bool retVal = iComponentWizard.RunAddComponentWizard(fingerprint.Fingerprint, xmlManager, ref newComponentData);
            if (retVal)
            {
                // The table definition for CreateNewComponent is built from the columns the wizard
                // reports as added.
                SizeTableColumnInfoContainer newComponentTableData = new SizeTableColumnInfoContainer();
                ColumnDataContainer wizardAddedColumns = xmlManager.GetWizardAddedColumns();
                newComponentTableData.Add(wizardAddedColumns.TableColumnInfo);

                ComponentDbManager dbAccess = new ComponentDbManager(dataBaseName);
                SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
                if (sqliteConnection == null)
                {
                    return null; // no database
                }

                // DateTime.Today carries the current date with a midnight time, so both dates hold
                // no time of day.
                newComponentData.DateCreated = DateTime.Today;
                newComponentData.DateModified = DateTime.Today;
                // newComponentData is passed by ref, so its Id is read only after this call.
                retVal = ((ComponentDbManager)dbAccess).CreateNewComponent(newComponentData.TableName, ref newComponentData, newComponentTableData);
                if (retVal)
                {
                    int componentID = newComponentData.Id;
                    StringCollection columnNames = new StringCollection();
                    // Standard columns are skipped, so display data is written only for columns
                    // the wizard introduced.
                    foreach (TableColumnInfo columnInfo in newComponentTableData.TableColumnInfo)
                    {
                        string columnName = columnInfo.name;
                        if (!SizeTableColumnInfoContainer.IsStandardColumn(columnName))
                        {
                            ((ComponentDbManager)dbAccess).SetColumnDisplayData(componentID, columnName, columnName);
                        }
                    }
                }

                // The connection is closed whether or not the component was created.
                dbAccess.Disconnect();
            }

            if (retVal == false)
            {
                return null;
            }
   
            return newComponentData;
        }

        /// <summary>
        /// Unlike the component methods, this keeps one connection open for the whole time the
        /// dialog is shown, and closes it on both cancel and save. The form is disposed when the
        /// method exits through the using declaration.
        /// </summary>
        internal ComponentGroup EditComponentGroup(DtlObject _currentObject, String ancestorPathKey)
        {
            UtilityClass.GuardAgainstNullArguments("_currentObject", _currentObject);

            if (dataGraph == null)
            {
                return null;
            }

            if (!(_currentObject is ComponentGroup)) 
            {
                return null; // error
            }

            currentObject = _currentObject;
            ComponentGroup currentGroup = currentObject as ComponentGroup;

            ComponentDbManager dbAccess = new ComponentDbManager(dataBaseName);
            SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
            if (sqliteConnection == null)
            {
                return null; // no database
            }

            SortedList dirKeys = dbAccess.GetDirKeys();

            // The form gets the folder that holds the database file, along with the directory keys
            // and ancestorPathKey.
            string databaseDirPath = Path.GetDirectoryName(dbAccess.DataBasePath);

            using ComponentGroupEditForm editForm = new ComponentGroupEditForm(databaseDirPath, ancestorPathKey, currentGroup, dirKeys, ModifiedComponentGroupValidator);

            // ModifiedComponentGroupValidator is called by the form through the delegate passed in
            // its constructor.
            DialogResult result = editForm.RunEditDialog();
            if (result != DialogResult.OK)
            {
                dbAccess.Disconnect();
                return null; // error
            }


            // The data read back from the dialog, not the passed group, is what gets written and
            // returned.
            ComponentGroup outputGroup = editForm.GetDialogData();
            dbAccess.UpdateGroupRecordData(outputGroup);

            dbAccess.Disconnect();

            return outputGroup;
        }

        /// <summary>
        /// The parent id is changed on the passed object before the connection is attempted, so a
        /// false return leaves it re-parented in memory but not in the database.
        /// </summary>
        internal Boolean MoveComponent(Component component, ComponentGroup targetGroup)
        {
            component.ParentGroupId = targetGroup.Id;

            ComponentDbManager dbAccess = new ComponentDbManager(dataBaseName);
            SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
            if (sqliteConnection == null)
            {
                return false; // no database
            }

            dbAccess.UpdateComponentRecordData(component);

            dbAccess.Disconnect();

            return true;
        }

        /// <summary>
        /// Follows the same order as MoveComponent: the in-memory parent changes even when no
        /// connection opens.
        /// </summary>
        internal Boolean MoveGroup(ComponentGroup group, ComponentGroup targetGroup)
        {
            group.ParentGroupId = targetGroup.Id;

            ComponentDbManager dbAccess = new ComponentDbManager(dataBaseName);
            SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
            if (sqliteConnection == null)
            {
                return false; // no database
            }

            dbAccess.UpdateGroupRecordData(group);

            dbAccess.Disconnect();

            return true;
        }

        /// <summary>
        /// The new group becomes a child of the selected group, or of the selected component's group. Its id follows
        /// the same rule as components: one above the largest group id, never below 100001.
        /// </summary>
        internal ComponentGroup AddComponentGroup(DtlObject _currentObject, String ancestorPathKey)
        {
            UtilityClass.GuardAgainstNullArguments("_currentObject", _currentObject);

            if (dataGraph == null)
            {
                return null;
            }

            
            currentObject = _currentObject;

            ComponentGroup newGroup = new ComponentGroup();
            newGroup.Id = dataGraph.GetMaxGroupID() + 1;
            if (newGroup.Id <= 100000)
            {
                newGroup.Id = 100001;
            }
            // Any object that is not a Component, not only a ComponentGroup, supplies its own Id
            // as the parent.
            newGroup.ParentGroupId = currentObject is Component component ? component.ParentGroupId : currentObject.Id;

            ComponentDbManager dbAccess = new ComponentDbManager(dataBaseName);
            SqliteConnection sqliteConnection = dbAccess.EstablishConnection();
            if (sqliteConnection == null)
            {
                // No Disconnect is needed here because no connection was opened.
                return null;
            }

            SortedList dirKeys = dbAccess.GetDirKeys();

            string databaseDirPath = Path.GetDirectoryName(dbAccess.DataBasePath);

            using ComponentGroupEditForm editForm = new ComponentGroupEditForm(databaseDirPath, ancestorPathKey, newGroup, dirKeys, NewComponentGroupValidator);

            // The add dialog validates through NewComponentGroupValidator, which requires the id
            // to stay above the graph's largest group id.
            DialogResult result = editForm.RunAddDialog();
            if (result != DialogResult.OK)
            {
                dbAccess.Disconnect();
                return null;
            }

            ComponentGroup outputGroup = editForm.GetDialogData();
            // outputGroup is passed by ref, so the returned group reflects whatever
            // AddComponentGroup set on it.
            dbAccess.AddComponentGroup(ref outputGroup);

            dbAccess.Disconnect();

            return outputGroup;
        }
        /// <summary>
        /// Guards three of its arguments against null and then returns true in every case;
        /// outputData is neither checked nor read.
        /// </summary>
        public bool VerifyModifiedData(Type inputType, SortedList inputData, SortedList outputData, ref string errorMessage)
        {
            UtilityClass.GuardAgainstNullArguments("inputType", inputType, "inputData", inputData, "errorMessage", errorMessage);

            return true;
        }

        /// <summary>
        /// After the null guard, valid stays true, so the method returns true and shows no message.
        /// </summary>
        private Boolean ModifiedComponentDataValidator(Component inputComponent, Component outputComponent, IWin32Window parentWindow)
        {
            UtilityClass.GuardAgainstNullArguments("inputComponent", inputComponent, "outputComponent", outputComponent);

            Boolean valid = true;
            String errMsg = null;

            if (valid == false)
            {
                ShowErrorMessage(parentWindow, errMsg);
            }
            return valid; // return true if data is good
        }

        /// <summary>
        /// Also throws ArgumentNullException when parentWindow is null, and otherwise returns true.
        /// </summary>
        private Boolean NewComponentDataValidator(Component inputComponent, Component outputComponent, IWin32Window parentWindow)
        {
            UtilityClass.GuardAgainstNullArguments("inputComponent", inputComponent, "outputComponent", outputComponent);

            if (parentWindow == null)
            {
                throw new ArgumentNullException();
            }

            Boolean valid = true;
            String errMsg = null;

            if (valid == false)
            {
                ShowErrorMessage(parentWindow, errMsg);
            }
            return valid; // return true if data is good
        }

        /// <summary>
        /// Names are compared after trimming, and the graph is searched only when the trimmed name
        /// has changed. For example, renaming "Walls " to "Walls" skips the lookup, while renaming
        /// to an existing group's name fails. A null input name is allowed, but a null output name
        /// throws on Trim.
        /// </summary>
        private Boolean ModifiedComponentGroupValidator(ComponentGroup inputGroup, ComponentGroup outputGroup, IWin32Window parentWindow)
        {
            UtilityClass.GuardAgainstNullArguments("inputGroup", inputGroup, "outputGroup", outputGroup);

            String inputGroupName = inputGroup.Name?.Trim();
            String outputGroupName = outputGroup.Name.Trim();
            
            Boolean valid = true;
            String errMsg = null;

            //Modified component group - name changed?
            if ((outputGroupName != inputGroupName) && (dataGraph.FindGroupNode(outputGroupName) != null))
            {
                // This is a resource key, not display text; ShowErrorMessage passes it to
                // ComponentMessageBox.
                errMsg = "ErrorMessageDuplicateName";
                valid = false;
            }

            if (valid == false)
            {
                ShowErrorMessage(parentWindow, errMsg);
            }
            return valid; // return true if data is good
        }

        /// <summary>
        /// Rejects the group when its id is not above the graph's current largest group id,
        /// returning false without showing a message. For example, with a largest id of 100010, the
        /// 100011 assigned by AddComponentGroup passes.
        /// </summary>
        private Boolean NewComponentGroupValidator(ComponentGroup inputGroup, ComponentGroup outputGroup, IWin32Window parentWindow)
        {
            UtilityClass.GuardAgainstNullArguments("inputGroup", inputGroup, "outputGroup", outputGroup);

            Boolean valid = true;
            String errMsg = null;

            int maxGroupId = dataGraph.GetMaxGroupID();

            if (outputGroup.Id <= maxGroupId)
            {
                return false;
            }
            if (valid == false)
            {
                ShowErrorMessage(parentWindow, errMsg);
            }
            return valid; // return true if data is good
        }

        /// <summary>
        /// Shows nothing when either the window or the key is null.
        /// </summary>
        private static void ShowErrorMessage(IWin32Window parentWindow, String errorMessageResourceKey)
        {
            if (parentWindow != null && errorMessageResourceKey != null)
            {
                ComponentMessageBox errorMsgBox = new ComponentMessageBox();
                errorMsgBox.ShowErrorMessageBox(parentWindow, errorMessageResourceKey);
            }
        }
    }

}
