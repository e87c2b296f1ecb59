/*
 * A drop-down list of database names that sizes its list to the measured text and can end with a
 * browse entry. Init fills it, picks the initial selection and raises dataBaseChanged. A committed
 * selection updates the tooltip and raises the same event. Drawing shortens long paths in the edit
 * area with "..".
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Internal.Windows;

namespace Autodesk.ADT.AecDtlDbUI.Controls;

internal class DBSelectionComboBox : ComboBox
{
 private ControlToolTip tooltip = new ControlToolTip();

 private string browseString = string.Empty;

 [Localizable(true)]
 public virtual string BrowseString
 {
  get
  {
   return browseString;
  }
  set
  {
   // Null is stored as empty, so Init never adds a null item.
   browseString = ((value == null) ? string.Empty : value);
  }
 }

 public string CurrentDataBase
 {
  get
  {
   // When the browse entry is selected, this returns the browse string rather than a database
   // name.
   if (base.Items == null || base.Items.Count == 0 || base.SelectedIndex == -1)
   {
    return null;
   }
   return base.Items[base.SelectedIndex] as string;
  }
 }

 public event DataBaseChangedEventHandler dataBaseChanged;

 /// <summary>
 /// Names are appended after any existing items, and selectedDbName must not be null because its
 /// Length is read. The returned name is read from dBNames at the selected index, and it is empty
 /// when nothing matched.
 /// </summary>
 public string Init(StringCollection dBNames, string selectedDbName, bool addBrowseItem)
 {
  base.DrawMode = DrawMode.OwnerDrawVariable;
  base.DropDownStyle = ComboBoxStyle.DropDownList;
  base.SelectedIndex = -1;
  Graphics graphics = base.CreateGraphics();
  double num = 0.0;
  double num2 = 0.0;
  int num3 = -1;
  for (int i = 0; i < dBNames.Count; i++)
  {
   string text = dBNames[i];
   num3++;
   base.Items.Add(text);
   // The match ignores case. If several names match, the last one stays selected. An empty
   // selectedDbName selects nothing.
   if (selectedDbName.Length > 0 && string.Compare(selectedDbName, text, StringComparison.OrdinalIgnoreCase) == 0)
   {
    base.SelectedIndex = num3;
    tooltip.SetToolTip(this, text);
   }
   // Width and height are separate maxima over all names. The browse string is not measured.
   double width = graphics.MeasureString(text, this.Font).Width;
   if (width > num)
   {
    num = width;
   }
   double height = graphics.MeasureString(text, this.Font).Height;
   if (height > num2)
   {
    num2 = height;
   }
  }
  if (addBrowseItem)
  {
   base.Items.Add(BrowseString);
  }
  graphics.Dispose();
  if (num >= 1.0)
  {
   base.DropDownWidth = Convert.ToInt32(num);
  }
  if (num2 >= 1.0)
  {
   base.ItemHeight = Convert.ToInt32(num2);
  }
  // Sized for about ten rows with 10% spacing: a tallest text of 15 px gives 15 * 1.1 * 10 = 165
  // px.
  double num4 = 1.1;
  if (num2 >= 1.0)
  {
   base.DropDownHeight = Convert.ToInt32(num2 * num4 * 10.0);
  }
  if (this.dataBaseChanged != null && base.SelectedIndex >= 0)
  {
   this.dataBaseChanged(base.SelectedItem.ToString());
  }
  if (base.SelectedIndex < 0)
  {
   return string.Empty;
  }
  return dBNames[base.SelectedIndex];
 }

 protected override void OnSelectionChangeCommitted(EventArgs e)
 {
  if (base.SelectedIndex == -1)
  {
   tooltip.RemoveToolTip(this);
  }
  else
  {
   tooltip.SetToolTip(this, base.SelectedItem.ToString());
  }
  // With a null e, the base handler is skipped, but the tooltip and dataBaseChanged still run.
  if (e != null)
  {
   base.OnSelectionChangeCommitted(e);
  }
  if (this.dataBaseChanged != null && base.SelectedIndex >= 0)
  {
   this.dataBaseChanged(base.SelectedItem.ToString());
  }
 }

 protected override void OnDrawItem(DrawItemEventArgs e)
 {
  base.OnDrawItem(e);
  if (e.Index == -1)
  {
   return;
  }
  string text = base.Items[e.Index] as string;
  Graphics graphics = e.Graphics;
  SolidBrush solidBrush = new SolidBrush(e.ForeColor);
  // Only the edit area (ComboBoxEdit) is shortened, one leading folder per pass, until the text
  // fits. For "C:\a\b\db.mdb" this gives "C:\..\b\db.mdb", then "C:\..\db.mdb", and it stops when
  // no separator remains. The drop-down rows keep the full text.
  if (Path.GetDirectoryName(text) != null)
  {
   string text2;
   if (text.IndexOf(":", StringComparison.Ordinal) != -1)
   {
    text2 = Path.GetPathRoot(text);
   }
   else
   {
    // Without a drive colon, a backslash is added to the root so that the prefix length also
    // covers the separator.
    text2 = string.Format("{0}\\", Path.GetPathRoot(text));
   }
   string text3 = text.Substring(text2.Length);
   double width = e.Bounds.Width;
   string text4 = text3;
   while ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
   {
    double width2 = graphics.MeasureString(text, this.Font).Width;
    if (width2 <= width)
    {
     break;
    }
    int num = text4.IndexOf("\\", StringComparison.Ordinal);
    if (num < 0)
    {
     break;
    }
    text = text4.Substring(num);
    text4 = string.Format("..{0}", text);
    text = string.Format("{0}{1}", text2, text4);
    text4 = text;
    // Skipping the root plus four characters passes "..\" and one more character, so the next
    // search finds the separator after the kept folder.
    text4 = text4.Substring(text2.Length + 4);
   }
  }
  e.DrawBackground();
  e.DrawFocusRectangle();
  graphics.DrawString(text, this.Font, solidBrush, e.Bounds.X, (float)e.Bounds.Y);
  solidBrush.Dispose();
 }
}
