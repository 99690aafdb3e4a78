CREATE TABLE [group_notes] (
    [NoteId] integer PRIMARY KEY AUTOINCREMENT,
    [GroupId] integer NOT NULL,
    [UserName] nvarchar(50) NOT NULL,
    [CreationDate] datetime NOT NULL,
    [Note] nvarchar(255),
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE
);
