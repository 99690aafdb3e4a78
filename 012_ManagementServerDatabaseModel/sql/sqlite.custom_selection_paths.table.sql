CREATE TABLE [custom_selection_paths] (
    [CustomSelectionPathId] integer PRIMARY KEY AUTOINCREMENT,
    [CustomSelectionId] integer NOT NULL,
    [SelectionType] nchar(1) NOT NULL,
    [SelectionPath] nvarchar(512) NOT NULL,
    FOREIGN KEY ([CustomSelectionId]) REFERENCES [custom_selection] ([CustomSelectionId]) ON DELETE CASCADE
);
