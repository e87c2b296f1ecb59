using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;

namespace Autodesk.ADT.AecDtlDbLib.Keynotes
{
    public static class KeynoteEditorUtil
    {
        /// <summary>
        /// A group that holds a keynote keyed with the group's own name (its stub keynote) may be
        /// picked as that keynote. Returns the stub keynote, or null.
        /// </summary>
        public static Keynote CheckIfGroupMayBeTreatedAsKeynote(string dataBasePath, KeynoteGroup group)
        {
            KeynoteDbManager dbManager = new KeynoteDbManager(dataBasePath);
            if (group == null || dbManager.EstablishConnection() == null)
                return null;
            try
            {
                return dbManager.GetKeynote(group.Name, group.Id);
            }
            finally
            {
                dbManager.Disconnect();
            }
        }
    }
}
