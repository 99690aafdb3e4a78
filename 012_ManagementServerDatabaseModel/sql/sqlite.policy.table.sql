CREATE TABLE [policy] (
    [PolicyId] integer PRIMARY KEY AUTOINCREMENT,
    [PolicyName] nvarchar(50) NOT NULL,
    [Description] nvarchar(200) NOT NULL,
    [CreationDate] datetime NOT NULL,
    [LastModified] datetime NOT NULL,
    [OwnerName] nvarchar(50) NOT NULL,
    [PolicySelectionType] int NOT NULL DEFAULT (0)
);
CREATE UNIQUE INDEX [policy_UK_policy_PolicyName] ON [policy] ([PolicyName]);
