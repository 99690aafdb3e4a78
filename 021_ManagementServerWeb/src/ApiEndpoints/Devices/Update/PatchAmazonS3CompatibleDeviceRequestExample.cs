/*
 * Holds the settings of an S3-compatible device as a plain set of settable properties that
 * implements IAmazonS3CompatibleDevice and is written out by Newtonsoft.Json. Properties marked
 * with NullValueHandling.Ignore are left out of the JSON when null. All other properties,
 * including both bools, are always written.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{
    public class PatchAmazonS3CompatibleDeviceRequestExample : IAmazonS3CompatibleDevice
    {
        public string Name  { get; set; }
        public string URL { get; set; }
        public string AccessKeyId { get; set; }

        /// <summary>
        /// When null, this property is dropped from the JSON entirely rather than written as an
        /// explicit null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SecretAccessKey { get; set; }

        public string BucketName { get; set; }

        public string UserName { get; set; }

        public string BackupDirectory { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Domain { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MachineName { get; set; }

        public bool Encrypted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EncryptionKey { get; set; }

        public bool Quota { get; set; }

        /// <summary>
        /// The value is nullable so it can be absent, in which case the JSON omits it. Quota, being
        /// a plain bool, is always written and defaults to false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? QuotaInGigabytes { get; set; }
    }
}
