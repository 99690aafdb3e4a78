CREATE TABLE [action_groups] (
    [ActionId] integer NOT NULL,
    [GroupId] integer NOT NULL,
    PRIMARY KEY ([ActionId], [GroupId]),
    FOREIGN KEY ([ActionId]) REFERENCES [actions] ([ActionId]) ON DELETE CASCADE,
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE
);
