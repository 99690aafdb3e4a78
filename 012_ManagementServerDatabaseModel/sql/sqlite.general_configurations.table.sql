CREATE TABLE [general_configurations] (
    [GeneralConfigurationId] integer PRIMARY KEY AUTOINCREMENT,
    [UserId] integer NOT NULL,
    [TimeFormat] tinyint NOT NULL,
    [ModifiedBy] integer NOT NULL,
    [ModifiedDate] datetime NOT NULL,
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE NO ACTION,
    FOREIGN KEY ([ModifiedBy]) REFERENCES [users] ([UserId]) ON DELETE NO ACTION
);
CREATE UNIQUE INDEX [general_configurations_UK_general_configurations] ON [general_configurations] ([UserId]);
