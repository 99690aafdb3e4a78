CREATE TABLE [job_history] (
    [JobId] integer PRIMARY KEY AUTOINCREMENT,
    [AgentId] integer NOT NULL,
    [JobName] nvarchar(512) NOT NULL DEFAULT '',
    [JobType] tinyint NOT NULL DEFAULT (0),
    [Status] tinyint NOT NULL,
    [StartDateTime] datetime NOT NULL,
    [EndDateTime] datetime,
    [SizeInBytes] integer,
    [NumberOfFiles] integer,
    [DurationInSeconds] integer,
    FOREIGN KEY ([AgentId]) REFERENCES [agents] ([AgentId]) ON DELETE CASCADE
);
CREATE INDEX [job_history_IX_job_history_AgentId] ON [job_history] ([AgentId]);
CREATE INDEX [job_history_IX_job_history_AgentId_Status_StartDateTime] ON [job_history] ([AgentId], [Status], [StartDateTime]);
CREATE INDEX [job_history_IX_job_history_EndDateTime] ON [job_history] ([EndDateTime]);
CREATE INDEX [job_history_IX_job_history_StartDateTime] ON [job_history] ([StartDateTime]);
CREATE INDEX [job_history_IX_job_history_Status_StartDateTime] ON [job_history] ([Status], [StartDateTime]);
