CREATE TABLE [agent_notes] (
    [NoteId] integer PRIMARY KEY AUTOINCREMENT,
    [AgentId] integer NOT NULL,
    [UserName] nvarchar(50) NOT NULL,
    [CreationDate] datetime NOT NULL,
    [Note] nvarchar(255),
    FOREIGN KEY ([AgentId]) REFERENCES [agents] ([AgentId]) ON DELETE CASCADE
);
