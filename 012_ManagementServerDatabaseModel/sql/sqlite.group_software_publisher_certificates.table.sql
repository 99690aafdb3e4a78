CREATE TABLE [group_software_publisher_certificates] (
    [GroupSoftwarePublisherCertificateId] integer PRIMARY KEY AUTOINCREMENT,
    [GroupId] integer NOT NULL,
    [Name] nvarchar(256) NOT NULL,
    [File] blob NOT NULL,
    [Password] nvarchar(704),
    [Thumbprint] nvarchar(40) NOT NULL,
    UNIQUE ([GroupId]),
    FOREIGN KEY ([GroupId]) REFERENCES [groups] ([GroupId]) ON DELETE CASCADE
);
