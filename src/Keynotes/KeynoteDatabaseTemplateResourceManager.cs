/*
 * Resource manager for the embedded resource set named by baseName in the assembly that contains
 * this class, used for lookups by resource name.
 */
using System;
using System.Reflection;
using System.Resources;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes
{
	////////////////////////////////////////////////////////////////////
	///  Template Resource Object for preeditor
	////////////////////////////////////////////////////////////////////
	internal class KeynoteDatabaseTemplateResourceManager : ResourceManager
	{
		private const string baseName = "Autodesk.ADT.AecDtlDbUI.resx.AecKeynotesMdb";

		public KeynoteDatabaseTemplateResourceManager() : base (baseName, Assembly.GetExecutingAssembly())
		{
		}
	}
}
