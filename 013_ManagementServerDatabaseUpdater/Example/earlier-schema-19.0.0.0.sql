-- A small database of schema version 19.0.0.0, before the 19.1 and 19.2 changes DatabaseUpdater makes:
-- top-level groups have ParentGroupId 0, agents have no IsConnected, users have no ApiKey columns, and
-- there are no e-mail server types or e-mail settings yet.
CREATE TABLE [version] ([VersionId] integer PRIMARY KEY AUTOINCREMENT, [VersionNumber] nvarchar(32) NOT NULL);
CREATE TABLE [roles] ([RoleId] integer PRIMARY KEY AUTOINCREMENT, [RoleName] nvarchar(128) NOT NULL, [Description] nvarchar(128) NOT NULL);
CREATE TABLE [users] ([UserId] integer PRIMARY KEY AUTOINCREMENT, [UserName] nvarchar(256) NOT NULL, [UserPassword] nvarchar(128) NOT NULL,
  [RoleId] integer NOT NULL, [Enabled] bit NOT NULL, [CreationDate] datetime NOT NULL);
CREATE TABLE [groups] ([GroupId] integer PRIMARY KEY AUTOINCREMENT, [GroupName] nvarchar(64) NOT NULL, [ParentGroupId] integer NOT NULL DEFAULT 0);
CREATE TABLE [agents] ([AgentId] integer PRIMARY KEY AUTOINCREMENT, [AgentGuid] uniqueidentifier NOT NULL, [MachineName] nvarchar(63) NOT NULL,
  [FriendlyName] nvarchar(50) NOT NULL, [GroupId] integer NOT NULL, [CreationDate] datetime NOT NULL, [LastActivityDate] datetime NOT NULL,
  [DeviceSettingsAreReadOnly] bit NOT NULL DEFAULT (1));
CREATE TABLE [application_settings] ([SettingId] integer PRIMARY KEY AUTOINCREMENT, [SettingName] nvarchar(50) NOT NULL, [SettingValue] nvarchar(256) NOT NULL);

INSERT INTO [version] ([VersionNumber]) VALUES ('19.0.0.0');
INSERT INTO [roles] ([RoleName], [Description]) VALUES ('Administrator', 'Administrators');
INSERT INTO [users] ([UserName], [UserPassword], [RoleId], [Enabled], [CreationDate]) VALUES
  ('admin', 'password hash', 1, 1, '2019-05-01 10:00:00'), ('operator', 'password hash', 1, 1, '2019-05-02 10:00:00');
INSERT INTO [groups] ([GroupName], [ParentGroupId]) VALUES ('Head Office', 0), ('Branch', 1);
INSERT INTO [agents] ([AgentGuid], [MachineName], [FriendlyName], [GroupId], [CreationDate], [LastActivityDate]) VALUES
  ('3f2504e0-4f89-11d3-9a0c-0305e82c3301', 'PC-01', 'PC-01', 2, '2019-05-03 10:00:00', '2019-06-01 10:00:00');
INSERT INTO [application_settings] ([SettingName], [SettingValue]) VALUES ('EmailSenderName', 'Backup Alerts');
