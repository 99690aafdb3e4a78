CREATE TABLE [notification_interval_types] (
    [NotificationIntervalTypeId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(9) NOT NULL
);
CREATE UNIQUE INDEX [notification_interval_types_UK_notification_interval_types] ON [notification_interval_types] ([Name]);
