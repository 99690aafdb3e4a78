CREATE TABLE [group_backup_client_setup_installers_caches] (
    [GroupId] integer NOT NULL,
    [BackupClientSetupInstallerGuid] uniqueidentifier NOT NULL,
    [ManagementServerHost] nvarchar(253) NOT NULL,
    [ManagementServerPort] int NOT NULL,
    [ManagementServerDefaultGroupHierarchy] nvarchar(253) NOT NULL,
    [ExecutableBinaryContent] blob NOT NULL,
    [SoftwarePublisherCertificateThumbprint] nvarchar(40),
    PRIMARY KEY ([GroupId], [BackupClientSetupInstallerGuid]),
    FOREIGN KEY ([GroupId], [BackupClientSetupInstallerGuid]) REFERENCES [group_backup_client_setup_installers] ([GroupId], [BackupClientSetupInstallerGuid]) ON DELETE CASCADE,
    CONSTRAINT [CHK_group_backup_client_setup_installers_caches_ManagementServerPort] CHECK ((ManagementServerPort BETWEEN 1 AND 65535))
);
