CREATE TABLE [agent_policy_custom_selection] (
    [AgentId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [CustomSelectionId] integer NOT NULL,
    PRIMARY KEY ([AgentId], [PolicyId]),
    FOREIGN KEY ([AgentId], [PolicyId]) REFERENCES [agent_policies] ([AgentId], [PolicyId]) ON DELETE CASCADE,
    FOREIGN KEY ([CustomSelectionId]) REFERENCES [custom_selection] ([CustomSelectionId]) ON DELETE CASCADE
);
