namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using System;
    using System.Collections.Specialized;
    using System.Collections;
    using Autodesk.ADT.AecDtlDbLib.Utility;

    // We use a stack to store the result of the parent nodes.
    // In this way, we only need to check the current node.
    // If the current node fails to fit in the filtering requirement, we pop the stack to
    // get the previous version
    internal class NodeFilteringDataStack
    {
        Stack data = new();

        // Erase the current contents
        public void Clear()
        {
            data.Clear();
        }

        public void Push(StringCollection newStringCollection)
        {
            UtilityClass.GuardAgainstNullArguments(["newStringCollection", newStringCollection]);

            // push them into the stack before doing another check
            data.Push(newStringCollection);
        }

        public void Pop()
        {
            data.Pop();
        }

        // Verify if all of the tokens are within the stack
        public bool Verify(StringCollection keywords)
        {
            UtilityClass.GuardAgainstNullArguments(["keywords", keywords]);

            // Every token must match somewhere; an empty keyword list always passes.
            foreach (string token in keywords)
            {
                if (!Verify(token))
                    return false;
            }

            return true;
        }

        // Verify if a token is within the stack
        public bool Verify(string token)
        {
            foreach (StringCollection strCol in data)
            {
                foreach (string item in strCol)
                {
                    // Only the stored item is upper-cased, so tokens must already be upper case to
                    // match. A match anywhere in any pushed level counts, so parents' keywords
                    // satisfy their children.
                    if (item.ToUpper().IndexOf(token, StringComparison.Ordinal) >= 0)
                        return true;
                }
            }

            return false;
        }
    }
}
