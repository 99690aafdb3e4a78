/*
 * View model that adds two UI notification flags, kept out of JSON, and compares instances by
 * CloudStorageAccountId.
 */
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class AmazonS3CompatibleCloudStorageAccountViewModel : AmazonS3CompatibleCloudStorageAccount
    {
        [JsonIgnore]
        public bool NotifyCloudStorageAccountCreatedSuccessfully { get; set; }

        [JsonIgnore]
        public bool NotifyCloudStorageAccountDeletedSuccessfully { get; set; }

        /// <summary>
        /// Two view models are equal when their account ids match, whatever their other fields.
        /// GetHashCode uses the same id, so the two stay consistent in hash sets.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AmazonS3CompatibleCloudStorageAccountViewModel amazonS3CloudStorageAccountViewModel
                   && CloudStorageAccountId == amazonS3CloudStorageAccountViewModel.CloudStorageAccountId;
        }

        public override int GetHashCode()
        {
            return CloudStorageAccountId.GetHashCode();
        }
    }
}
