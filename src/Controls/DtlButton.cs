/*
 * A button that keeps its tooltip text in ToolTipString and applies it again after each change and
 * each click, with a 300 ms fade-in. Empty text removes the tooltip.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Internal.Windows;

namespace Autodesk.ADT.AecDtlDbUI.Controls;

public class DtlButton : Button
{
 private ControlToolTip tooltip;

 private string tooltipString = string.Empty;

 [Localizable(true)]
 public virtual string ToolTipString
 {
  get
  {
   return tooltipString;
  }
  set
  {
   tooltipString = ((value == null) ? string.Empty : value);
   ResetToolTip();
  }
 }

 public DtlButton()
 {
  tooltip = new ControlToolTip();
  ResetToolTip();
 }

 public void ResetToolTip()
 {
  ((Autodesk.Internal.Windows.ToolTip)tooltip).FadeInTime = 300;
  if (tooltipString.Length == 0)
  {
   tooltip.RemoveToolTip(this);
  }
  else
  {
   tooltip.SetToolTip(this, tooltipString);
  }
 }

 public ControlToolTip ToolTip
 {
  get
  {
   return tooltip;
  }
  set
  {
   // A replacement tooltip object gets the text only at the next ResetToolTip call.
   tooltip = value;
  }
 }

 protected override void OnClick(EventArgs e)
 {
  base.OnClick(e);
  ResetToolTip();
 }
}
