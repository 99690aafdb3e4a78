/*
 * Fields for an S3-compatible cloud storage account. On top of the inherited user name and backup
 * directory, it holds an optional storage server id, a license key shown with a localized label,
 * an encryption key and an optional quota in gigabytes.
 */
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public interface IAmazonS3CompatibleCloudStorageAccount : IAmazonS3CompatibleUserNameBackupDirectory
    {
        long? StorageServerId { get; set; }

        [Display(Name = ResourceKeys.SharedResources.BackupClientLicenseKey, ResourceType = typeof(SharedResources))]
        string BackupClientLicenseKey { get; set; }

        string EncryptionKey { get; set; }

        int? QuotaInGigabytes { get; set; }
    }
}
