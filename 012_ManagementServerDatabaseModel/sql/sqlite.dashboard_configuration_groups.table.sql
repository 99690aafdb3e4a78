CREATE TABLE [dashboard_configuration_groups] (
    [DashboardConfigurationGroupId] integer PRIMARY KEY AUTOINCREMENT,
    [DashboardConfigurationId] integer NOT NULL,
    [GroupId] integer NOT NULL,
    FOREIGN KEY ([DashboardConfigurationId]) REFERENCES [dashboard_configurations] ([DashboardConfigurationId]) ON DELETE NO ACTION,
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE NO ACTION
);
CREATE UNIQUE INDEX [dashboard_configuration_groups_UK_dashboard_configuration_groups] ON [dashboard_configuration_groups] ([DashboardConfigurationId], [GroupId]);
