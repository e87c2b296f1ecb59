/*
 * Holds a form's screen rectangle between sessions by turning it into a SortedList of four
 * integers keyed Left, Top, Width and Height, and reading those same four keys back.
 */
namespace Autodesk.ADT.AecDtlDbUI
{
	using System.Drawing;
	using System.Collections;
	
	/// <summary>
	///  Description of FormPersistedData
	///  Wrapper class holding data necessary to restore form state between sessions.
	/// </summary>
	internal sealed class FormPersistedData : AecDtlDbUI.IFormPersistedData
	{
		public FormPersistedData()
		{
		}

		Rectangle rectangle;
		
		public Rectangle Rectangle
		{
			get
			{
				return this.rectangle;
			}
			set
			{
				this.rectangle = value;
			}
		}
		
		#region IFormPersistedData Members

		public SortedList GetData()
		{
			SortedList list = new SortedList();
			list.Add("Left", this.rectangle.Location.X);
			list.Add("Top", this.rectangle.Location.Y);
			list.Add("Width", this.rectangle.Width);
			list.Add("Height", this.rectangle.Height);

			return list;
		}

		/// <summary>
		/// Each of the four keys must be present and hold a boxed int: a missing key gives null,
		/// and the int cast then throws. The method never returns false.
		/// </summary>
		public bool SetData(SortedList dataMap)
		{
			this.rectangle.Location = new Point((int)dataMap["Left"], (int)dataMap["Top"]);
			this.rectangle.Width = (int)dataMap["Width"];
			this.rectangle.Height = (int)dataMap["Height"];
			return true;
		}

		#endregion
	}
}
