CREATE TABLE [group_policy_device] (
    [GroupId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [DevicePath] nvarchar(256) NOT NULL,
    [MediaName] nvarchar(100),
    [SessionName] nvarchar(100) NOT NULL DEFAULT '',
    PRIMARY KEY ([GroupId], [PolicyId]),
    FOREIGN KEY ([GroupId], [PolicyId]) REFERENCES [group_policies] ([GroupId], [PolicyId]) ON DELETE CASCADE
);
