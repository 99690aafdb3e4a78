CREATE TABLE [action_job_statuses] (
    [ActionId] integer NOT NULL,
    [JobStatusId] integer NOT NULL,
    PRIMARY KEY ([ActionId], [JobStatusId]),
    FOREIGN KEY ([ActionId]) REFERENCES [actions] ([ActionId]) ON DELETE CASCADE,
    FOREIGN KEY ([JobStatusId]) REFERENCES [job_status] ([JobStatusId]) ON DELETE CASCADE
);
