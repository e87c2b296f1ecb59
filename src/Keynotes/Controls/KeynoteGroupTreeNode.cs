/*
 * A tree group node for a keynote graph group. Its text reads "Name - Description", and its
 * tooltip is set to the same text. Without a graph node, the ID is 0, GroupObject is null and the
 * text is empty.
 */
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbUI.Controls;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;

internal class KeynoteGroupTreeNode : DtlGroupTreeNode
{
 private KeynoteDataGraphGroupNode dataGraphKeynoteGroupNode;

 public override int ID
 {
  get
  {
   if (dataGraphKeynoteGroupNode != null)
   {
    return dataGraphKeynoteGroupNode.TaggedObjectID;
   }
   return 0;
  }
 }

 public override GroupObject GroupObject
 {
  get
  {
   if (dataGraphKeynoteGroupNode != null)
   {
    return dataGraphKeynoteGroupNode.KeynoteGroup;
   }
   return null;
  }
 }

 public override DataGraphNode DataGraphNode => dataGraphKeynoteGroupNode;

 public KeynoteGroupTreeNode(KeynoteDataGraphGroupNode keynoteDataGraphGroupNode)
 {
  dataGraphKeynoteGroupNode = keynoteDataGraphGroupNode;
  // Update runs here, so the text exists as soon as the node is created.
  Update();
 }

 public override void Update()
 {
  // Clearing first means a missing group leaves empty text. For example, Name "03" and Description
  // "Concrete" give "03 - Concrete".
  base.Text = string.Empty;
  KeynoteGroup keynoteGroup = null;
  if (dataGraphKeynoteGroupNode != null)
  {
   keynoteGroup = dataGraphKeynoteGroupNode.KeynoteGroup;
  }
  if (keynoteGroup != null)
  {
   base.Text = $"{keynoteGroup.Name} - {keynoteGroup.Description}";
  }
  ToolTipString = base.Text;
 }

 public KeynoteGroup KeynoteGroup => dataGraphKeynoteGroupNode.KeynoteGroup;

 public KeynoteDataGraphGroupNode DataGraphGroupNode
 {
  get
  {
   return dataGraphKeynoteGroupNode;
  }
  // Setting this does not call Update, so the text and tooltip keep the old group's values until
  // Update is called.
  set
  {
   dataGraphKeynoteGroupNode = value;
  }
 }
}
