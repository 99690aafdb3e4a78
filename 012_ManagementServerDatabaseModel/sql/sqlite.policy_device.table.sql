CREATE TABLE [policy_device] (
    [PolicyId] integer NOT NULL,
    [DevicePath] nvarchar(256) NOT NULL,
    [MediaName] nvarchar(100),
    [SessionName] nvarchar(100) NOT NULL DEFAULT '',
    PRIMARY KEY ([PolicyId]),
    FOREIGN KEY ([PolicyId]) REFERENCES [policy] ([PolicyId]) ON DELETE CASCADE
);
