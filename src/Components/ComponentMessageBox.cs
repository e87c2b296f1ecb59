using System.Resources;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
  /// <summary>
  /// Binds MessageBoxBase to the component string resources. Each access of ResourceManagerImp
  /// creates a new manager.
  /// </summary>
  internal class ComponentMessageBox : MessageBoxBase
  {
    #region MessageBoxBase overrides

    /// <summary>
    /// Return the instance of the resource manager to use
    /// </summary>
    protected override ResourceManager ResourceManagerImp
    {
      get { return new ComponentStringResourceManager(); }
    }

    /// <summary>
    /// Return the default caption key of the resource manager to use
    /// </summary>
    protected override string DefaultCaptionKey
    {
      get { return "ComponentEditorApplicationName"; }
    }

    #endregion
  }
}
