/*
 * Model of an S3-compatible cloud storage account, extending the shared cloud storage account type
 * with a storage server link, a backup directory, encryption settings and an optional quota.
 * Display attributes label the fields from shared resources, and JSON attributes control which
 * values are written.
 */
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Resources;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class AmazonS3CompatibleCloudStorageAccount : CloudStorageAccount, IAmazonS3CompatibleCloudStorageAccount
    {
        /// <summary>
        /// Differs from CloudStorageAccountType only by the leading '#'.
        /// </summary>
        public const string OdataType = "#CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount";

        public const string CloudStorageAccountType = "CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount";

        public const string DisplayType = "Amazon S3 Compatible Cloud Storage Account";

        [Display(Name = "Storage server")]
        public long? StorageServerId { get; set; }

        [Display(Name = nameof(SharedResources.BackupDirectory), ResourceType = typeof(SharedResources))]
        [ODataMemberName("CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount/BackupDirectory")]
        public string BackupDirectory { get; set; }

        /// <summary>
        /// The NullValueHandling setting leaves a null key out of the JSON output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Display(Name = nameof(SharedResources.EncryptionKey), ResourceType = typeof(SharedResources))]
        [SerializeAsNullValue]
        public string EncryptionKey { get; set; }

        [Display(Name = nameof(SharedResources.Encrypted), ResourceType = typeof(SharedResources))]
        public bool Encrypted { get; set; }

        [Display(Name = nameof(SharedResources.QuotaInGigabytes), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? QuotaInGigabytes { get; set; }

        public virtual AmazonS3CompatibleStorageServer StorageServer { get; set; }

        /// <summary>
        /// Newtonsoft.Json calls this method by naming convention, so the StorageServer navigation
        /// property is never written to JSON, while StorageServerId still is.
        /// </summary>
        public bool ShouldSerializeStorageServer()
        {
            return false;
        }
    }
}
