CREATE TABLE [user_amazon_s3_compatible_storage_servers] (
    [UserId] integer NOT NULL,
    [AmazonS3CompatibleStorageServerId] integer NOT NULL,
    PRIMARY KEY ([UserId], [AmazonS3CompatibleStorageServerId]),
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE CASCADE,
    FOREIGN KEY ([AmazonS3CompatibleStorageServerId]) REFERENCES [amazon_s3_compatible_storage_servers] ([AmazonS3CompatibleStorageServerId]) ON DELETE CASCADE
);
