/*
 * Extends the S3-compatible storage server model with a cloud storage account count read from
 * JSON. Equality and hashing use StorageServerId alone.
 */
using ManagementServer.Web.Common.Models.StorageServers;
using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.Razor.Models.StorageServers
{
    [JsonInheritance("#StorageServer.AmazonS3CompatibleStorageServer", typeof(AmazonS3CompatibleStorageServerViewModel))]
    public class AmazonS3CompatibleStorageServerViewModel : AmazonS3CompatibleStorageServer
    {
        /// <summary>
        /// Filled from the OData count annotation during deserialization.
        /// ShouldSerializeCloudStorageAccountsCount returns false, so Json.NET never writes the
        /// count back out.
        /// </summary>
        [JsonProperty("CloudStorageAccounts@odata.count")]
        internal int CloudStorageAccountsCount { get; set; }

        internal bool HasCloudStorageAccounts => CloudStorageAccountsCount > 0;

        /// <summary>
        /// Matches any AmazonS3CompatibleStorageServer with the same id, whether or not it is a
        /// view model.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer &&
                   StorageServerId == amazonS3CompatibleStorageServer.StorageServerId;
        }

        public override int GetHashCode()
        {
            return StorageServerId.GetHashCode();
        }

        public bool ShouldSerializeCloudStorageAccountsCount()
        {
            return false;
        }
    }
}
