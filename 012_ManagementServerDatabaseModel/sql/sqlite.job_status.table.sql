CREATE TABLE [job_status] (
    [JobStatusId] integer PRIMARY KEY AUTOINCREMENT,
    [Status] nvarchar(10) NOT NULL,
    [Value] tinyint NOT NULL
);
CREATE UNIQUE INDEX [job_status_UK_job_status_status] ON [job_status] ([Status]);
CREATE UNIQUE INDEX [job_status_UK_job_status_value] ON [job_status] ([Value]);
