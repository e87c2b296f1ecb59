// Namespaces the UI imports that hold nothing it calls; a namespace needs a type to exist.
namespace Autodesk.ADT.AecDtlDbLib.Data.SchemaUpgrade { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.DB { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.Connection { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.Contracts.Components { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.Styles { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.Views { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.Util { internal static class NamespaceDoc { } }
namespace Autodesk.ADT.AecDtlDbLib.CommonInterfaces { internal static class NamespaceDoc { } }
