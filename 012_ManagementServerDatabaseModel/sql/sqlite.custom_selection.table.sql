CREATE TABLE [custom_selection] (
    [CustomSelectionId] integer PRIMARY KEY AUTOINCREMENT,
    [CustomSelectionName] nvarchar(50) NOT NULL,
    [Description] nvarchar(128) NOT NULL DEFAULT '',
    [IncludeMask] nvarchar(3072) NOT NULL DEFAULT '',
    [ExcludeMask] nvarchar(3072) NOT NULL DEFAULT '',
    [CustomSelectionType] int NOT NULL DEFAULT (0)
);
