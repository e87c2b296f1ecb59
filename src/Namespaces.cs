// Namespaces the UI imports that hold nothing it calls; a namespace needs a type to exist.
namespace Autodesk.ADT.AecDtlDbUI.Utilities { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbUI.AutoCADInterface { internal static class NamespaceDoc { } }
