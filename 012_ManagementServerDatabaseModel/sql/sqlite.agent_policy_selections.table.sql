CREATE TABLE [agent_policy_selections] (
    [AgentPolicySelectionId] integer PRIMARY KEY AUTOINCREMENT,
    [AgentId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [SelectionType] nchar(1) NOT NULL,
    [Path] nvarchar(512) NOT NULL,
    UNIQUE ([AgentId], [PolicyId], [Path]),
    FOREIGN KEY ([AgentId], [PolicyId]) REFERENCES [agent_policies] ([AgentId], [PolicyId]) ON DELETE CASCADE,
    CONSTRAINT [CHK_agent_policy_selections_SelectionType] CHECK (((SelectionType = '+') OR (SelectionType = '-')))
);
