CREATE TABLE [job_log_types] (
    [JobTypeId] int NOT NULL,
    [JobTypeName] nvarchar(50) NOT NULL,
    PRIMARY KEY ([JobTypeId])
);
