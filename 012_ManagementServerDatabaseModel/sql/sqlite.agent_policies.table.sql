CREATE TABLE [agent_policies] (
    [AgentId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [CreationDate] datetime NOT NULL,
    [LastModified] datetime NOT NULL,
    PRIMARY KEY ([AgentId], [PolicyId]),
    FOREIGN KEY ([AgentId]) REFERENCES [agents] ([AgentId]) ON DELETE CASCADE,
    FOREIGN KEY ([PolicyId]) REFERENCES [policy] ([PolicyId]) ON DELETE CASCADE
);
