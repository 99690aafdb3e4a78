/*
 * Settings of an S3-compatible storage server: endpoint, access keys, bucket, default flag,
 * license key requirement, name and terms text.
 */
using ManagementServer.Web.Common.Serialization;
using System;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public interface IAmazonS3CompatibleStorageServer
    {
        bool IsDefault { get; set; }

        string Url { get; set; }

        string Name { get; set; }

        string AccessKeyId { get; set; }

        string SecretAccessKey { get; set; }

        string BucketName { get; set; }

        bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        string TermsAndConditions { get; set; }

        /// <summary>
        /// The timeout is optional. When set, it is written through JsonTimeSpanIsoConverter, and
        /// it is left out of the JSON when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonTimeSpanIsoConverter))]
        TimeSpan? Timeout { get; set; }
    }
}
