CREATE TABLE [backup_client_setup_installers] (
    [BackupClientSetupInstallerGuid] uniqueidentifier NOT NULL DEFAULT (randomblob(16)) PRIMARY KEY,
    [Name] nvarchar(256) NOT NULL,
    [ExecutableBinaryContent] blob,
    UNIQUE ([Name])
);
