CREATE TABLE [policy_selections] (
    [PolicySelectionId] integer PRIMARY KEY AUTOINCREMENT,
    [PolicyId] integer NOT NULL,
    [SelectionType] nchar(1) NOT NULL,
    [Path] nvarchar(512) NOT NULL,
    UNIQUE ([PolicyId], [Path]),
    FOREIGN KEY ([PolicyId]) REFERENCES [policy] ([PolicyId]) ON DELETE CASCADE,
    CONSTRAINT [CHK_policy_selections_SelectionType] CHECK (((SelectionType = '+') OR (SelectionType = '-')))
);
