CREATE TABLE [user_preferences] (
    [UserPreferenceId] integer PRIMARY KEY AUTOINCREMENT,
    [UserId] integer NOT NULL,
    [TimeZone] nvarchar(128),
    [Culture] nvarchar(16),
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE CASCADE
);
CREATE UNIQUE INDEX [user_preferences_UK_user_preferences_UserId] ON [user_preferences] ([UserId]);
