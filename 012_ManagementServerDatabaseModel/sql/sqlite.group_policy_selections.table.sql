CREATE TABLE [group_policy_selections] (
    [GroupPolicySelectionId] integer PRIMARY KEY AUTOINCREMENT,
    [GroupId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [SelectionType] nchar(1) NOT NULL,
    [Path] nvarchar(512) NOT NULL,
    UNIQUE ([GroupId], [PolicyId], [Path]),
    FOREIGN KEY ([GroupId], [PolicyId]) REFERENCES [group_policies] ([GroupId], [PolicyId]) ON DELETE CASCADE,
    CONSTRAINT [CHK_group_policy_selections_SelectionType] CHECK (((SelectionType = '+') OR (SelectionType = '-')))
);
