-- Component database: component groups, components (each with a size table of its own, made when
-- the component is added), the folders path keys stand for, the display names of size-table columns
-- and the fingerprint (record 1, with a new GUID).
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
       'Components', '', '', '1.0', '', ''
FROM (SELECT upper(hex(randomblob(16))) AS h);
CREATE TABLE ComponentGroups (
    Id INTEGER PRIMARY KEY,
    ParentGroupId INTEGER NOT NULL DEFAULT 0,
    Name TEXT NOT NULL,
    SearchKey TEXT,
    PathKey TEXT,
    Picture TEXT
);
CREATE TABLE Components (
    Id INTEGER PRIMARY KEY,
    ParentGroupId INTEGER NOT NULL,
    Name TEXT NOT NULL,
    TableName TEXT NOT NULL UNIQUE,
    SearchKey TEXT,
    Author TEXT,
    Url TEXT,
    Description TEXT,
    DateCreated TEXT,
    DateModified TEXT
);
CREATE TABLE DirKeys (
    PathKey TEXT PRIMARY KEY,
    Folder TEXT NOT NULL
);
CREATE TABLE ColumnDisplayNames (
    ComponentId INTEGER NOT NULL,
    ColumnName TEXT NOT NULL,
    DisplayName TEXT NOT NULL,
    PRIMARY KEY (ComponentId, ColumnName)
);
