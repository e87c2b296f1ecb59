namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> What identifies a detail database: its GUID, the name it shows and who made it. </summary>
    public class DtlFingerprint
    {
        public string Guid { get; set; }

        public string DisplayName { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }
    }

    /// <summary> The fingerprint record of a database: the fingerprint and the file name of its picture. </summary>
    public class DtlDbFingerprint
    {
        public DtlDbFingerprint(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public DtlFingerprint Fingerprint { get; } = new DtlFingerprint();

        public string Guid { get => Fingerprint.Guid; set => Fingerprint.Guid = value; }

        public string DisplayName { get => Fingerprint.DisplayName; set => Fingerprint.DisplayName = value; }

        public string Author { get => Fingerprint.Author; set => Fingerprint.Author = value; }

        public string Description { get => Fingerprint.Description; set => Fingerprint.Description = value; }

        public string Version { get => Fingerprint.Version; set => Fingerprint.Version = value; }

        public string Url { get => Fingerprint.Url; set => Fingerprint.Url = value; }

        public string Picture { get; set; }
    }
}
