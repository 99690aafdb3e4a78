CREATE TABLE [backup_client_setup_installers] (
    [BackupClientSetupInstallerGuid] uniqueidentifier PRIMARY KEY NOT NULL DEFAULT (randomblob(16)),
    [Name] nvarchar(256) NOT NULL,
    [ExecutableBinaryContent] blob,
    UNIQUE ([Name])
);
