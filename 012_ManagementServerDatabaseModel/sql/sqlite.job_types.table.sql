CREATE TABLE [job_types] (
    [JobTypeId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(35) NOT NULL,
    [Value] tinyint NOT NULL
);
CREATE UNIQUE INDEX [job_types_UK_job_types_name] ON [job_types] ([Name]);
CREATE UNIQUE INDEX [job_types_UK_job_types_value] ON [job_types] ([Value]);
