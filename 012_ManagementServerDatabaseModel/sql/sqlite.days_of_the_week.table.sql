CREATE TABLE [days_of_the_week] (
    [DayOfTheWeekId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(10) NOT NULL
);
CREATE UNIQUE INDEX [days_of_the_week_UK_notification_days] ON [days_of_the_week] ([Name]);
