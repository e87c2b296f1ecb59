using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbLib.Keynotes
{
    /// <summary> A keynote: a key and its note, in a keynote group. </summary>
    public class Keynote : LeafObject
    {
        public string Key { get; set; } = string.Empty;

        public string Note { get; set; } = string.Empty;

        public override string LookupName => Key;
    }

    /// <summary> A group of keynotes and keynote groups. </summary>
    public class KeynoteGroup : GroupObject
    {
        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public override string LookupName => Name;
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting
{
    /// <summary> Keysort templates, one a string. </summary>
    public class KeysortTemplateStringCollection : System.Collections.Specialized.StringCollection
    {
    }
}
