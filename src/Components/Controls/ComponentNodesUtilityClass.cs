/*
 * Splits a comma-separated keyword phrase into an upper-case string collection; both tree node
 * types call it to build the words they are filtered on and add their own name afterwards.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Utility;
using Autodesk.ADT.AecDtlDbLib.Styles;

using Autodesk.ADT.AecDtlDbLib.Components;

using Autodesk.ADT.AecDtlDbUI.Controls;

using ComponentDataGraph = Autodesk.ADT.AecDtlDbLib.Components.ComponentDataGraph;
using ComponentDataGraphComponentNode = Autodesk.ADT.AecDtlDbLib.Components.ComponentDataGraphComponentNode;
using ComponentDataGraphGroupNode = Autodesk.ADT.AecDtlDbLib.Components.ComponentDataGraphGroupNode;

using Autodesk.ADT.AecDtlDbUI.Components.Forms;


namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    class ComponentNodesUtilityClass
    {
        /// <summary>
        /// Parse the keyphrase and return a string collection of key words.
        /// A keyphrase contains key words that are seperated by commas, or 
        /// a space after a comma like "keyword1, keyword2, keyword3"
        /// </summary>
        
        internal static StringCollection ParseKeywordString(string strKeywords)
        {
            // Null is rejected here, so callers pass string.Empty when there is no search key.
            UtilityClass.GuardAgainstNullArguments("strKeywords", strKeywords);
            StringCollection keySet = null;

            char[] delimiter = { ',' };
            if (strKeywords.Length > 0)
            {
                keySet = new StringCollection();
                // Only the whole phrase is trimmed, not each piece, so " roof, deck " gives "ROOF"
                // and " DECK" with its leading space kept.
                string[] keywords = strKeywords.Trim().ToUpper().Split(delimiter);
                for (int i = 0; i < keywords.Length; i++)
                {
                    // Empty pieces from doubled or trailing commas, as in "A,,B,", are skipped.
                    if (keywords[i].Length > 0)
                        keySet.Add(keywords[i]);
                }
            }
            if (keySet != null)
            {
                // An empty phrase, or one made only of commas, returns null rather than an empty
                // collection, so callers must check for null.
                if (keySet.Count == 0)
                {
                    keySet = null;
                }
            }

            return keySet;
        }
    }
}
