CREATE TABLE [user_groups] (
    [GroupId] integer NOT NULL,
    [UserId] integer NOT NULL,
    PRIMARY KEY ([GroupId], [UserId]),
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE,
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE CASCADE
);
