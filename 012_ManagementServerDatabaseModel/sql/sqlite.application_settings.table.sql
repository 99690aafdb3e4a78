CREATE TABLE [application_settings] (
    [SettingId] integer PRIMARY KEY AUTOINCREMENT,
    [SettingName] nvarchar(50) NOT NULL,
    [SettingValue] nvarchar(256) NOT NULL,
    CONSTRAINT [CHK_application_settings_PeriodicallyRecalculateUsedSpaceIntervalInTicks] CHECK ((SettingName != 'PeriodicallyRecalculateUsedSpaceIntervalInTicks') OR ((SettingName = 'PeriodicallyRecalculateUsedSpaceIntervalInTicks') AND ((SettingValue = '-10000') OR (CAST(SettingValue AS BIGINT) BETWEEN 600000000 AND 86399400000000)))),
    CONSTRAINT [CHK_application_settings_UserRegistrationDefaultStorageServerType] CHECK (((SettingName != 'UserRegistrationDefaultStorageServerType') OR ((SettingName = 'UserRegistrationDefaultStorageServerType') AND (SettingValue = 'ObnoLor Storage Server' OR SettingValue = 'Amazon S3 Compatible Storage Server'))))
);
CREATE UNIQUE INDEX [application_settings_UK_application_settings_settingname] ON [application_settings] ([SettingName]);
