namespace Autodesk.ADT.AecDtlDbUI
{
	using System;
	using System.IO;
	
	/// <summary>
	/// DtlDbUiUtilityClass contains utility methods.
	/// 
	/// </summary>
	internal class DtlDbUiUtilityClass
	{
        /// <summary>
        /// Splits a filter into upper-cased tokens. Quoted phrases come first, then the
        /// space-separated words. For example, ab "c d" e gives C D, AB, E. A null or blank filter
        /// gives an empty list.
        /// </summary>
        public static System.Collections.Specialized.StringCollection ParseFilterString(string filterString)
        {
            System.Collections.Specialized.StringCollection tokenList = new System.Collections.Specialized.StringCollection();

            // Return if input string is null or has no tokens

            if (filterString == null || filterString.Trim().Length == 0)
            {
                return tokenList;
            }

            string cleanString = filterString.ToUpper();

            // Handle double quoted tokens

            int[] quoteCharIndex = new int[256]; // Asuming max 256 double quotes in filter string
            int quoteCharCount = 0;

            // Records where each double quote sits, so quotes can be paired in order: the first
            // with the second, the third with the fourth, and so on.
            for (int i = 0; i < cleanString.Length; i++)
            {
                if (String.Compare(cleanString.Substring(i, 1), "\"", StringComparison.Ordinal) == 0)
                {
                    quoteCharIndex[quoteCharCount] = i;
                    quoteCharCount++;

                    // Scanning stops at 256 quotes because the index array holds no more.
                    if (quoteCharCount == 256)
                    {
                        break; // should never happen
                    }
                }
            }

            // Number of quote characters found should even  

            if ((quoteCharCount % 2) == 0)
            {
                // Parse quoted terms

                int startIndex, finishIndex;
                for (int i = 0; i < (quoteCharCount / 2); i++)
                {
                    startIndex = quoteCharIndex[2 * i];
                    finishIndex = quoteCharIndex[2 * i + 1] - startIndex;
                    // Adjacent quotes ("") add an empty token.
                    tokenList.Add(cleanString.Substring(startIndex + 1, finishIndex - 1));
                }

                // Remove all double quotes from search string   

                System.Text.StringBuilder sb = new System.Text.StringBuilder(cleanString);
                for (int i = 0; i < (quoteCharCount / 2); i++)
                {
                    string sb_value = $"\"{tokenList[i]}\"";
                    // Removes every occurrence of the quoted phrase, so repeated identical phrases
                    // are all removed in the first pass.
                    sb.Replace(sb_value, null);
                }

                // Parse tokens delimited by spaces

                char[] delimiters = new char[] { ' ' };
                string[] words = (sb.ToString()).Split(delimiters);
                for (int i = 0; i < (words.GetLength(0)); i++)
                {
                    // Consecutive spaces yield empty entries, which are skipped here.
                    if (words[i].Length != 0)
                    {
                        tokenList.Add(words[i]);
                    }
                }
            }

            return tokenList;
        }

        /// <summary>
        /// Any system error, such as a missing file or denied access, is reported as read-only, so
        /// callers will not try to write.
        /// </summary>
        public static bool IsFileReadOnly(string path)
        {
            try
            {
                return (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0; // if false then read-write, if true then read-only
            }
            catch (System.SystemException)
            {
                return true; // treat as read-only if there is any exception
            }
        }



    }
}
