/*
 * Adds a read-only gigabyte figure, derived from the inherited UsedBytes, to the account model for
 * grid serialization.
 */
using Newtonsoft.Json;
using Humanizer;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class AmazonS3CompatibleCloudStorageAccountGridModel : AmazonS3CompatibleCloudStorageAccount
    {
        /// <summary>
        /// The property is left out of the JSON when UsedBytes is null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? UsedSpaceInGigabytes
        {
            get
            {
                // Humanizer's ByteSize divides by 1024³, so 1073741824 bytes gives 1.
                return UsedBytes.HasValue ? (decimal)decimal.ToDouble(UsedBytes.Value).Bytes().Gigabytes : (decimal?)null;
            }
        }
    }
}
