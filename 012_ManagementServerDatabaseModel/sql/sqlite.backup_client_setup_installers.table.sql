CREATE TABLE [backup_client_setup_installers] (
    [BackupClientSetupInstallerGuid] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(256) NOT NULL,
    [ExecutableBinaryContent] blob,
    UNIQUE ([Name])
);
