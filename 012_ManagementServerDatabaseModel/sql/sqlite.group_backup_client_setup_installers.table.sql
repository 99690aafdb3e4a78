CREATE TABLE [group_backup_client_setup_installers] (
    [GroupId] integer NOT NULL,
    [BackupClientSetupInstallerGuid] uniqueidentifier NOT NULL,
    PRIMARY KEY ([GroupId], [BackupClientSetupInstallerGuid]),
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE,
    FOREIGN KEY ([BackupClientSetupInstallerGuid]) REFERENCES [backup_client_setup_installers] ([BackupClientSetupInstallerGuid]) ON DELETE CASCADE
);
