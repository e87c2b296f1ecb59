/*
 * Serves a detail data grid as its keynote picker: the grid is handed in through a write-only
 * property, the cell context menu offers one Edit item that calls back into the grid, and
 * SelectKeynote opens a single-selection keynote dialog and returns the chosen key or null.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
  /// <summary>
  /// This class implements the IDetailDataGridKeynoteSelector.
  /// It brings up a Keynote editor when the user clicks on the Key cell of the DetailGridControl.
  /// </summary>

  internal class DataGridKeynoteSelector : IDetailDataGridKeynoteSelector
  {
    private KeynoteFinder keynoteFinder = new KeynoteFinder();
    private DetailDataGridControl dataGridControl;

    public DetailDataGridControl DataGridControl
    {
      set { dataGridControl = value; }
    }

    public ContextMenuStrip GridCellContextMenu
    {
      // A new menu is built on every read, with its item text looked up under the "Edit" resource
      // key.
      get
      {
        ComponentStringResourceManager resourceManager = new ComponentStringResourceManager();
        string editString = resourceManager.GetString("Edit");

        ContextMenuStrip contextMenu = new ContextMenuStrip();
        contextMenu.Items.Add(new ToolStripMenuItem(editString, null, new EventHandler(MenuItemClicked)));

        return contextMenu;
      }
    }

    public string SelectKeynote(string keyIn, string selectedDb, StringCollection dbNames)
    {
      using KeynoteDialog keynoteDialog = new KeynoteDialog(
        selectedDb,
        keyIn,
        dbNames,
        false // single-selection mode
        );

      // Any result other than OK, such as Cancel, yields null so the caller can keep its existing
      // key.
      if (keynoteDialog.ShowDialog() == DialogResult.OK)
      {
        string newKey = keynoteDialog.GetSelectedKeyOrName();

        return newKey;
      }
      else
      {
        return null;
      }
    }

    private void MenuItemClicked(System.Object sender, System.EventArgs e)
    {
      // Clicks that arrive before a grid has been assigned do nothing.
      if (dataGridControl == null)
        return;

      dataGridControl.EditKeynoteKey();
    }
  }
}
