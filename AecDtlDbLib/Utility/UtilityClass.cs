using System;

namespace Autodesk.ADT.AecDtlDbLib.Utility
{
    /// <summary> Argument checks shared by the library and its callers. </summary>
    public static class UtilityClass
    {
        /// <summary> Takes name and value pairs and throws ArgumentNullException naming the first null value. </summary>
        public static void GuardAgainstNullArguments(params object[] namesAndValues)
        {
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i + 1] == null)
                    throw new ArgumentNullException(namesAndValues[i] as string);
            }
        }

        public static void GuardAgainstNullOrEmptyString(string name, string value)
        {
            if (value == null)
                throw new ArgumentNullException(name);
            if (value.Length == 0)
                throw new ArgumentException("Empty string.", name);
        }
    }

    /// <summary> Which system the dialogs run on, for the layout fixes that depend on it. </summary>
    public static class OsUtilities
    {
        public enum OsVersion { Other, AtLeastEng7, Wine }

        public static OsVersion GetOsVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return OsVersion.Other;
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wine") != null)
                return OsVersion.Wine;
            return os.Version >= new Version(6, 1) ? OsVersion.AtLeastEng7 : OsVersion.Other;
        }

        /// <summary> Grows the form by the width of its sizing border, where the system draws the border inside the form. </summary>
        public static void AdjustForSizingBorderWidth(System.Windows.Forms.Form form, bool sizeHeight, bool sizeWidth)
        {
            System.Drawing.Size border = System.Windows.Forms.SystemInformation.FrameBorderSize;
            System.Drawing.Size size = form.Size;
            if (sizeWidth)
                size.Width += 2 * border.Width;
            if (sizeHeight)
                size.Height += 2 * border.Height;
            form.Size = size;
        }
    }
}
