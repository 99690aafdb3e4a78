CREATE TABLE [version] (
    [VersionId] integer PRIMARY KEY AUTOINCREMENT,
    [VersionNumber] nvarchar(32) NOT NULL
);
