CREATE TABLE [group_policies] (
    [GroupId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [CreationDate] datetime NOT NULL,
    [LastModified] datetime NOT NULL,
    PRIMARY KEY ([GroupId], [PolicyId]),
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE,
    FOREIGN KEY ([PolicyId]) REFERENCES [policy] ([PolicyId]) ON DELETE CASCADE
);
