/*
 * Constant keys for localized strings. They are used as Display attribute names together with
 * ResourceType = typeof(SharedResources), as in IUser and the cloud storage account models.
 * Attribute arguments must be compile-time constants, which is why these are const strings. Const
 * values are copied into the assemblies that use them, so those assemblies must be rebuilt after a
 * value changes.
 */
namespace ManagementServer.Web.Common
{
    public static class ResourceKeys
    {
        /// <summary>
        /// The nested class name mirrors the SharedResources resource type that these keys are
        /// paired with in Display attributes.
        /// </summary>
        public static class SharedResources
        {
            /// <summary>
            /// Each value is the same as its constant's name. Changing a value breaks the lookup of
            /// any resource entry stored under the old key, while renaming only the constant does
            /// not. The keys are listed in alphabetical order until the two certificate messages at
            /// the end.
            /// </summary>
            public const string AccessKeyId = "AccessKeyId";
            public const string ACloudStorageAccountMustBeSelected = "ACloudStorageAccountMustBeSelected";
            public const string AmazonS3 = "AmazonS3";
            public const string AmazonS3Compatible = "AmazonS3Compatible";
            /// <summary>
            /// This key labels the license key in both cloud storage account interfaces. If it
            /// changes, both labels change together.
            /// </summary>
            public const string BackupClientLicenseKey = "BackupClientLicenseKey";
            public const string BackupDirectory = "BackupDirectory";
            public const string BucketName = "BucketName";
            public const string CanNotAddCloudStorageAccount = "CanNotAddCloudStorageAccount";
            public const string Cloud = "Cloud";
            public const string Comments = "Comments";
            public const string ConfirmEncryptionKey = "ConfirmEncryptionKey";
            public const string ConfirmPassword = "ConfirmPassword";
            public const string DaysUntilExpiration = "DaysUntilExpiration";
            public const string Default = "Default";
            public const string Description = "Description";
            public const string Domain = "Domain";
            public const string EmailAddress = "EmailAddress";
            public const string Encrypted = "Encrypted";
            public const string EncryptionKey = "EncryptionKey";
            public const string ExpirationDate = "ExpirationDate";
            public const string Free = "Free";
            public const string FTP = "FTP";
            public const string IsReadOnlyOnceSetAndCannotBeChanged = "IsReadOnlyOnceSetAndCannotBeChanged";
            public const string LastBackupDate = "LastBackupDate";
            public const string LockedOut = "LockedOut";
            public const string MachineName = "MachineName";
            public const string MaximumRunTime = "MaximumRunTime";
            public const string Name = "Name";
            public const string Network = "Network";
            public const string NewUserName = "NewUserName";
            public const string Password = "Password";
            public const string Quota = "Quota";
            public const string QuotaInGigabytes = "QuotaInGigabytes";
            public const string QuotaStatus = "QuotaStatus";
            public const string Role = "Role";
            public const string SecretAccessKey = "SecretAccessKey";
            public const string StorageServerGroup = "StorageServerGroup";
            public const string System = "System";
            public const string TermsAndConditions = "TermsAndConditions";
            public const string TheDefaultStorageServerGroupCannotBeDeleted = "TheDefaultStorageServerGroupCannotBeDeleted";
            public const string TheUserMustBeGrantedPermissionToInOrderToChangeTheProperty = "TheUserMustBeGrantedPermissionToInOrderToChangeTheProperty";
            public const string TotalStorageSpace = "TotalStorageSpace";
            public const string URL = "URL";
            public const string Used = "Used";
            public const string UseDefaultStorageServer = "UseDefaultStorageServer";
            public const string UseExistingStorageServer = "UseExistingStorageServer";
            public const string UserIsRequiredToEnterBackupClientLicenseKey = "UserIsRequiredToEnterBackupClientLicenseKey";
            /// <summary>
            /// This key labels the user name both in IUser and in ICloudStorageAccount.
            /// </summary>
            public const string UserName = "UserName";
            public const string UserRegistrationIsDisabled = "UserRegistrationIsDisabled";
            /// <summary>
            /// The certificate file size and extension messages are appended after the alphabetical
            /// list rather than kept in order.
            /// </summary>
            public const string SoftwarePublisherCertificateFileSizeValidationMessage = "SoftwarePublisherCertificateFileSizeValidationMessage";
            public const string SoftwarePublisherCertificateFileExtensionValidationMessage = "SoftwarePublisherCertificateFileExtensionValidationMessage";
        }
    }
}
