/*
 * Declares the Unknown exception code, two exception classes that add nothing to Exception, and an
 * empty constants class.
 */
using System;

namespace Autodesk.ADT.AecDtlDbLib.Exceptions
{
    public enum DtlExceptionCode { Unknown }

    public class DtlException : Exception
    {
    }
}

namespace Autodesk.ADT.AecDtlDbLib.DBAccess
{
    public class CommonException : Exception
    {
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Constants
{
    public static class DataConstants
    {
    }
}
