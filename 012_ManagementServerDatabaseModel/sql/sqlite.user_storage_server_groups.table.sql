CREATE TABLE [user_storage_server_groups] (
    [UserId] integer NOT NULL,
    [StorageServerId] integer NOT NULL,
    [GroupId] integer NOT NULL,
    PRIMARY KEY ([UserId], [StorageServerId], [GroupId]),
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE CASCADE
);
