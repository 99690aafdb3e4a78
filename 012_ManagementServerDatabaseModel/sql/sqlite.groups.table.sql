CREATE TABLE [groups] (
    [GroupId] integer PRIMARY KEY AUTOINCREMENT,
    [GroupName] nvarchar(64) NOT NULL,
    [Description] nvarchar(50),
    [ParentGroupId] integer,
    UNIQUE ([GroupName], [ParentGroupId]),
    FOREIGN KEY ([ParentGroupId]) REFERENCES [groups] ([GroupId]) ON DELETE NO ACTION
);
CREATE INDEX [groups_IX_groups_GroupName] ON [groups] ([GroupName]);
