using System;
using System.Collections.Specialized;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Microsoft.Data.Sqlite;

namespace Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess
{
    /// <summary> Reads a keynote database and writes the changes of its keynote tree in one go. </summary>
    public class KeynoteDbManager : DataBaseAccessManagerBase
    {
        public KeynoteDbManager(string dataBasePath) : base(dataBasePath)
        {
        }

        /// <summary> Every keynote group and keynote, in key order. </summary>
        public DataTreeInputDataCache PrepareInputDataCache()
        {
            DataTreeInputDataCache cache = new DataTreeInputDataCache();
            using (SqliteCommand command = CreateCommand("SELECT Id, ParentGroupId, Name, Description FROM KeynoteGroups ORDER BY Name"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    cache.Groups.Add(ReadGroup(reader));
            }
            using (SqliteCommand command = CreateCommand("SELECT Id, ParentGroupId, Key, Note FROM Keynotes ORDER BY Key"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    cache.Leaves.Add(ReadKeynote(reader));
            }
            return cache;
        }

        /// <summary> The keynote with the given key, or null. </summary>
        public Keynote GetKeynote(string key)
        {
            return ReadOne("SELECT Id, ParentGroupId, Key, Note FROM Keynotes WHERE Key = $key", "$key", key, ReadKeynote);
        }

        /// <summary> The keynote with the given key in the given group, or null. </summary>
        public Keynote GetKeynote(string key, int groupId)
        {
            using (SqliteCommand command = CreateCommand(
                "SELECT Id, ParentGroupId, Key, Note FROM Keynotes WHERE Key = $key AND ParentGroupId = $group", "$key", key, "$group", groupId))
            using (SqliteDataReader reader = command.ExecuteReader())
                return reader.Read() ? ReadKeynote(reader) : null;
        }

        /// <summary> The keynote group with the given name, or null. </summary>
        public KeynoteGroup GetKeynoteGroup(string name)
        {
            return ReadOne("SELECT Id, ParentGroupId, Name, Description FROM KeynoteGroups WHERE Name = $name", "$name", name, ReadGroup);
        }

        /// <summary> Writes every delete, add, edit and move of a keynote tree in one transaction; nothing is written if one fails. </summary>
        public bool SubmitDataTreeChangesToDatabase(DataTreeOutputDataCache changes)
        {
            return ExecuteInTransaction(() =>
            {
                foreach (Keynote keynote in changes.DeletedLeaves)
                    Execute("DELETE FROM Keynotes WHERE Id = $id", "$id", keynote.Id);
                foreach (KeynoteGroup group in changes.DeletedGroups)
                    Execute("DELETE FROM KeynoteGroups WHERE Id = $id", "$id", group.Id);
                foreach (KeynoteGroup group in changes.AddedGroups)
                    Execute("INSERT INTO KeynoteGroups (Id, ParentGroupId, Name, Description) VALUES ($id, $parent, $name, $description)",
                        "$id", group.Id, "$parent", group.ParentGroupId, "$name", group.Name, "$description", group.Description);
                foreach (Keynote keynote in changes.AddedLeaves)
                    Execute("INSERT INTO Keynotes (Id, ParentGroupId, Key, Note) VALUES ($id, $parent, $key, $note)",
                        "$id", keynote.Id, "$parent", keynote.ParentGroupId, "$key", keynote.Key, "$note", keynote.Note);
                foreach (KeynoteGroup group in changes.ModifiedGroups)
                    Execute("UPDATE KeynoteGroups SET ParentGroupId = $parent, Name = $name, Description = $description WHERE Id = $id",
                        "$id", group.Id, "$parent", group.ParentGroupId, "$name", group.Name, "$description", group.Description);
                foreach (Keynote keynote in changes.ModifiedLeaves)
                    Execute("UPDATE Keynotes SET ParentGroupId = $parent, Key = $key, Note = $note WHERE Id = $id",
                        "$id", keynote.Id, "$parent", keynote.ParentGroupId, "$key", keynote.Key, "$note", keynote.Note);
            });
        }

        private T ReadOne<T>(string sql, string name, string value, Func<SqliteDataReader, T> read) where T : class
        {
            using (SqliteCommand command = CreateCommand(sql, name, value?.Trim()))
            using (SqliteDataReader reader = command.ExecuteReader())
                return reader.Read() ? read(reader) : null;
        }

        private static KeynoteGroup ReadGroup(SqliteDataReader reader) => new KeynoteGroup
        {
            Id = reader.GetInt32(0),
            ParentGroupId = reader.GetInt32(1),
            Name = FingerprintDataManager.Text(reader, 2),
            Description = FingerprintDataManager.Text(reader, 3),
        };

        private static Keynote ReadKeynote(SqliteDataReader reader) => new Keynote
        {
            Id = reader.GetInt32(0),
            ParentGroupId = reader.GetInt32(1),
            Key = FingerprintDataManager.Text(reader, 2),
            Note = FingerprintDataManager.Text(reader, 3),
        };
    }

    /// <summary> Finds keynotes in keynote databases. </summary>
    public class KeynoteFinder
    {
    }

    /// <summary> Resolves keynote references against a list of keynote databases. </summary>
    public class KeynoteDictionary
    {
        public StringCollection DBList { get; set; } = new StringCollection();

        /// <summary> The note of the first keynote with the given key in the listed databases, or null. </summary>
        public string GetNote(string key)
        {
            foreach (string dataBasePath in DBList)
            {
                KeynoteDbManager dbManager = new KeynoteDbManager(dataBasePath);
                if (dbManager.EstablishConnection() == null)
                    continue;
                try
                {
                    Keynote keynote = dbManager.GetKeynote(key);
                    if (keynote != null)
                        return keynote.Note;
                }
                finally
                {
                    dbManager.Disconnect();
                }
            }
            return null;
        }
    }
}
