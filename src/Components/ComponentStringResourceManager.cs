/*
 * Gives dialogs a ResourceManager that reads string resources under one fixed base name from the
 * assembly that contains this class.
 */
using System.Reflection;
using System.Resources;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
  /// <summary>
  /// ResourceManager for retrieving dialogbox strings.
  /// </summary>
  internal class ComponentStringResourceManager : ResourceManager
  {
    private const string baseName = "Autodesk.ADT.AecDtlDbUI.Components.ComponentResourceStrings";

    public ComponentStringResourceManager()
      : base(baseName, Assembly.GetExecutingAssembly())
    {
    }
  }
}
