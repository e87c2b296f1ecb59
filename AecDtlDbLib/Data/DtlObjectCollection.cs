using System.Collections.Generic;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> Records read from a detail database. </summary>
    public class DtlObjectCollection : List<DtlObject>
    {
    }
}
