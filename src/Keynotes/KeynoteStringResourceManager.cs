/*
 * Resource manager for the KeynoteResourceStrings resource set embedded in this assembly. Keynote
 * UI code creates one and calls GetString with a key to fetch display text.
 */
using System;
using System.Reflection;
using System.Resources;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes
{
	////////////////////////////////////////////////////////////////////
	///  String Resource Object for preeditor
	////////////////////////////////////////////////////////////////////
	internal class KeynoteStringResourceManager : ResourceManager
	{
		private const string baseName = "Autodesk.ADT.AecDtlDbUI.Keynotes.KeynoteResourceStrings";

		public KeynoteStringResourceManager() : base (baseName, Assembly.GetExecutingAssembly())
		{
		}
	}
}
