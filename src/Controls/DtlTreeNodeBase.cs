/*
 * The common base for tree nodes: an ID, the backing graph node, an Update hook, a tooltip string,
 * and the strings used when filtering.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Controls;

internal abstract class DtlTreeNodeBase : TreeNode
{
 private string tooltipString;

 public abstract int ID { get; }

 public abstract void Update();

 /// <summary>
 /// By default the filtering data is the node text, trimmed and upper-cased with the current
 /// culture. For example, " Wall " becomes "WALL".
 /// </summary>
 protected virtual StringCollection GetDataForFiltering()
 {
  StringCollection stringCollection = new StringCollection();
  stringCollection.Add(base.Text.Trim().ToUpper());
  return stringCollection;
 }

 public abstract DataGraphNode DataGraphNode { get; }

 public string ToolTipString
 {
  get
  {
   return tooltipString;
  }
  set
  {
   tooltipString = value;
  }
 }
}
