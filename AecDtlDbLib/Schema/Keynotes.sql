-- Keynote database: keynote groups, keynotes and the fingerprint (record 1, with a new GUID).
CREATE TABLE Fingerprint (
    Id INTEGER PRIMARY KEY,
    Guid TEXT,
    DisplayName TEXT,
    Author TEXT,
    Description TEXT,
    Version TEXT,
    Url TEXT,
    Picture TEXT
);
INSERT INTO Fingerprint (Id, Guid, DisplayName, Author, Description, Version, Url, Picture)
SELECT 1, '{' || substr(h, 1, 8) || '-' || substr(h, 9, 4) || '-' || substr(h, 13, 4) || '-' || substr(h, 17, 4) || '-' || substr(h, 21) || '}',
       'Keynotes', '', '', '1.0', '', ''
FROM (SELECT upper(hex(randomblob(16))) AS h);
CREATE TABLE KeynoteGroups (
    Id INTEGER PRIMARY KEY,
    ParentGroupId INTEGER NOT NULL DEFAULT 0,
    Name TEXT NOT NULL,
    Description TEXT
);
CREATE TABLE Keynotes (
    Id INTEGER PRIMARY KEY,
    ParentGroupId INTEGER NOT NULL,
    Key TEXT NOT NULL,
    Note TEXT
);
CREATE INDEX KeynotesByKey ON Keynotes (Key);
