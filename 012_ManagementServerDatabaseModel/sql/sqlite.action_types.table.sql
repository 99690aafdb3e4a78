CREATE TABLE [action_types] (
    [ActionTypeId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nchar(10) NOT NULL
);
CREATE UNIQUE INDEX [action_types_UK_action_types] ON [action_types] ([Name]);
