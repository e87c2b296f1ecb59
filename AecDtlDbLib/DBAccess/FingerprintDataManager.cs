/*
 * Reads one fingerprint record by Id and writes one back, through the given database manager's
 * commands, so that manager's connection must be open. Text is shared with ComponentDbManager so
 * both read NULL columns as empty strings.
 */
using Autodesk.ADT.AecDtlDbLib.Data;
using Microsoft.Data.Sqlite;

namespace Autodesk.ADT.AecDtlDbLib.DBAccess
{
    /// <summary> Reads and writes the fingerprint records of an open detail database. </summary>
    public class FingerprintDataManager
    {
        private readonly DataBaseAccessManagerBase dataBase;

        public FingerprintDataManager(DataBaseAccessManagerBase dataBase)
        {
            this.dataBase = dataBase;
        }

        /// <summary> The fingerprint record with the given id, or null. </summary>
        public DtlDbFingerprint GetFingerprint(int id)
        {
            using (SqliteCommand command = dataBase.CreateCommand(
                "SELECT Guid, DisplayName, Author, Description, Version, Url, Picture FROM Fingerprint WHERE Id = $id", "$id", id))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // Only the first matching row is used; no row gives null.
                if (!reader.Read())
                    return null;
                // The Id is the one asked for; it is not read from the row.
                return new DtlDbFingerprint(id)
                {
                    Guid = Text(reader, 0),
                    DisplayName = Text(reader, 1),
                    Author = Text(reader, 2),
                    Description = Text(reader, 3),
                    Version = Text(reader, 4),
                    Url = Text(reader, 5),
                    Picture = Text(reader, 6),
                };
            }
        }

        public bool UpdateFingerprintInfo(DtlDbFingerprint fingerprint)
        {
            using (SqliteCommand command = dataBase.CreateCommand(
                "UPDATE Fingerprint SET Guid = $guid, DisplayName = $name, Author = $author, Description = $description, " +
                "Version = $version, Url = $url, Picture = $picture WHERE Id = $id",
                "$guid", fingerprint.Guid, "$name", fingerprint.DisplayName, "$author", fingerprint.Author,
                "$description", fingerprint.Description, "$version", fingerprint.Version, "$url", fingerprint.Url,
                "$picture", fingerprint.Picture, "$id", fingerprint.Id))
            {
                // True only when exactly one Fingerprint row has the record's Id.
                return command.ExecuteNonQuery() == 1;
            }
        }

        /// <summary>
        /// NULL becomes an empty string; any other value is converted with ToString, so a numeric
        /// column comes back as its text.
        /// </summary>
        internal static string Text(SqliteDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? string.Empty : reader.GetValue(ordinal).ToString();
    }
}
