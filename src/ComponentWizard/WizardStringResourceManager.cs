/*
 * Resource manager for the wizard's localized strings, read from the named resource set embedded
 * in the executing assembly.
 */
namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    using System.Resources;
    using System.Reflection;

    internal class WizardStringResourceManager : ResourceManager
    {
        const string baseName = "Autodesk.ADT.AecDtlDbUI.ComponentWizard.AecDtlDbUIWizardStrings";
        public WizardStringResourceManager()
            : base(baseName, Assembly.GetExecutingAssembly()) { }
    }
}
