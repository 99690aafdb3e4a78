CREATE TABLE [agent_system_devices] (
    [AgentSystemDeviceId] integer PRIMARY KEY AUTOINCREMENT,
    [AgentId] integer NOT NULL,
    [Name] nvarchar(99) NOT NULL,
    [DeviceStatus] nvarchar(256),
    [DeviceStatusType] nvarchar(21),
    [DeviceStatusUpdated] datetime,
    [Created] datetime NOT NULL,
    [LastModified] datetime NOT NULL,
    [Size] integer,
    [FreeSpace] integer,
    [FileSystem] nvarchar(32),
    FOREIGN KEY ([AgentId]) REFERENCES [agents] ([AgentId]) ON DELETE CASCADE
);
