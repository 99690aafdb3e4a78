CREATE TABLE [dashboard_configurations] (
    [DashboardConfigurationId] integer PRIMARY KEY AUTOINCREMENT,
    [UserId] integer NOT NULL,
    [JobStatusId] integer NOT NULL,
    [JobStatusDays] int NOT NULL,
    [NumberOfTopCustomers] int NOT NULL,
    [ModifiedBy] integer NOT NULL,
    [ModifiedDate] datetime NOT NULL,
    FOREIGN KEY ([JobStatusId]) REFERENCES [job_status] ([JobStatusId]) ON DELETE NO ACTION,
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE NO ACTION,
    FOREIGN KEY ([ModifiedBy]) REFERENCES [users] ([UserId]) ON DELETE NO ACTION
);
CREATE UNIQUE INDEX [dashboard_configurations_UK_dashboard_configurations] ON [dashboard_configurations] ([UserId]);
