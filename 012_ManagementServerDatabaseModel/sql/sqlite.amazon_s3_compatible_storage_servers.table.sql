CREATE TABLE [amazon_s3_compatible_storage_servers] (
    [AmazonS3CompatibleStorageServerId] integer PRIMARY KEY AUTOINCREMENT,
    [Name] nvarchar(50) NOT NULL,
    [Url] nvarchar(256) NOT NULL,
    [AccessKeyId] nvarchar(128) NOT NULL,
    [SecretAccessKey] nvarchar(704) NOT NULL,
    [BucketName] nvarchar(63) NOT NULL,
    [UserIsRequiredToEnterBackupClientLicenseKey] bit NOT NULL DEFAULT (0),
    [TermsAndConditions] nvarchar,
    [TimeoutInTicks] integer NOT NULL,
    [UsedSpaceInBytes] decimal(29,0),
    [UsedSpaceInBytesLastCalculationStarted] datetime,
    [UsedSpaceInBytesLastCalculationCompleted] datetime,
    [UsedSpaceInBytesCalculationRestarted] datetime,
    UNIQUE ([Name]),
    CONSTRAINT [CHK_amazon_s3_compatible_storage_servers_TimeoutInTicks] CHECK ((TimeoutInTicks = -10000) OR (TimeoutInTicks BETWEEN 1 AND 863990000000)),
    CONSTRAINT [CHK_amazon_s3_compatible_storage_servers_UsedSpaceInBytes] CHECK ((UsedSpaceInBytes IS NULL) OR (UsedSpaceInBytes BETWEEN -1 AND 79228162514264337593543950335)),
    CONSTRAINT [CHK_amazon_s3_compatible_storage_servers_UsedSpaceInBytesLastCalculation] CHECK (((UsedSpaceInBytesLastCalculationStarted IS NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NULL)) OR ((UsedSpaceInBytesLastCalculationStarted IS NOT NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NOT NULL) AND (UsedSpaceInBytesLastCalculationStarted <= UsedSpaceInBytesLastCalculationCompleted)))
);
