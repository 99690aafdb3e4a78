CREATE TABLE [job_log] (
    [JobId] integer NOT NULL,
    [JobTypeId] int NOT NULL,
    [JobLog] blob NOT NULL,
    PRIMARY KEY ([JobId], [JobTypeId]),
    FOREIGN KEY ([JobId]) REFERENCES [job_history] ([JobId]) ON DELETE CASCADE,
    FOREIGN KEY ([JobTypeId]) REFERENCES [job_log_types] ([JobTypeId]) ON DELETE CASCADE
);
