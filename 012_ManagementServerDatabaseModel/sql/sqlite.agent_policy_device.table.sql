CREATE TABLE [agent_policy_device] (
    [AgentId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [DevicePath] nvarchar(256) NOT NULL,
    [MediaName] nvarchar(100),
    [SessionName] nvarchar(100) NOT NULL DEFAULT '',
    PRIMARY KEY ([AgentId], [PolicyId]),
    FOREIGN KEY ([AgentId], [PolicyId]) REFERENCES [agent_policies] ([AgentId], [PolicyId]) ON DELETE CASCADE
);
