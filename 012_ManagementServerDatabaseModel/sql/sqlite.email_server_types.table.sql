CREATE TABLE [email_server_types] (
    [EmailServerTypeId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(10) NOT NULL
);
CREATE UNIQUE INDEX [email_server_types_UK_email_server_types_name] ON [email_server_types] ([Name]);
