CREATE TABLE [action_agents] (
    [ActionId] integer NOT NULL,
    [AgentId] integer NOT NULL,
    PRIMARY KEY ([ActionId], [AgentId]),
    FOREIGN KEY ([ActionId]) REFERENCES [actions] ([ActionId]) ON DELETE CASCADE,
    FOREIGN KEY ([AgentId]) REFERENCES [agents] ([AgentId]) ON DELETE CASCADE
);
