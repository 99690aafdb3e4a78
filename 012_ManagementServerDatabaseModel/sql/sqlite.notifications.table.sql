CREATE TABLE [notifications] (
    [NotificationId] integer PRIMARY KEY AUTOINCREMENT,
    [BackupClientVersionNumber] nvarchar(50),
    [JobId] integer NOT NULL,
    [ActionId] integer NOT NULL,
    [Subject] nvarchar(200),
    [Body] nvarchar,
    [IsBodyHtml] bit NOT NULL DEFAULT (0),
    [RecipientTo] nvarchar(100) NOT NULL,
    [CreatedDate] datetime NOT NULL,
    [SentDateTime] datetime,
    FOREIGN KEY ([JobId]) REFERENCES [job_history] ([JobId]) ON DELETE NO ACTION,
    FOREIGN KEY ([ActionId]) REFERENCES [actions] ([ActionId]) ON DELETE CASCADE
);
