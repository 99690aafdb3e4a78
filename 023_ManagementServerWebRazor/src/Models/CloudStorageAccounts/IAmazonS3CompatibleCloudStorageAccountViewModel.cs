/*
 * View model for an S3-compatible cloud storage account that adds a confirmation field for the
 * encryption key.
 */
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;

namespace ManagementServer.Web.Razor.Models.CloudStorageAccounts
{
    public interface IAmazonS3CompatibleCloudStorageAccountViewModel : IAmazonS3CompatibleCloudStorageAccount, IAmazonS3CompatibleUserNameBackupDirectory
    {
        string ConfirmEncryptionKey { get; set; }
    }
}
