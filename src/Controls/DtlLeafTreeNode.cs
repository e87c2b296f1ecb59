/*
 * A leaf tree node that checks filter keywords against its own filtering strings, layered over the
 * data its ancestors pushed.
 */
using System.Collections.Specialized;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Controls;

internal abstract class DtlLeafTreeNode : DtlTreeNodeBase
{
 public abstract LeafObject LeafObject { get; }

 public virtual bool Verify(StringCollection keywords, NodeFilteringDataStack filteringData)
 {
  StringCollection dataForFiltering = GetDataForFiltering();
  bool flag = dataForFiltering != null && dataForFiltering.Count > 0;
  // Only non-empty data is pushed, and the pop mirrors the push, so the shared stack returns to
  // the depth it had before.
  if (flag)
  {
   filteringData.Push(dataForFiltering);
  }
  bool result = filteringData.Verify(keywords);
  if (flag)
  {
   filteringData.Pop();
  }
  return result;
 }
}
