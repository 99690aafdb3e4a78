CREATE TABLE [days_of_the_month] (
    [DayOfTheMonthId] integer PRIMARY KEY AUTOINCREMENT,
    [Day] tinyint NOT NULL
);
