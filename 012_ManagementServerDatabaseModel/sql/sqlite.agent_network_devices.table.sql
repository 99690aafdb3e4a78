CREATE TABLE [agent_network_devices] (
    [AgentNetworkDeviceId] integer PRIMARY KEY AUTOINCREMENT,
    [Path] nvarchar(259) NOT NULL,
    [Domain] nvarchar(127),
    [UserName] nvarchar(127),
    [Password] nvarchar(256),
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
