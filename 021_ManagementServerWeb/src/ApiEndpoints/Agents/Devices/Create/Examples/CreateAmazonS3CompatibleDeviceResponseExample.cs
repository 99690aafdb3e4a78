/*
 * Builds the sample response for a created Amazon S3 compatible device. Fixed ids and fields
 * mirror the request example, and a pending status is set. The caller supplies the base URL and
 * both timestamps, so the generated docs can show request-specific values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.AmazonS3CompatibleDevice", typeof(CreateAmazonS3CompatibleDeviceResponseExample))]
    public class CreateAmazonS3CompatibleDeviceResponseExample : AmazonS3CompatibleDevice
    {
        public CreateAmazonS3CompatibleDeviceResponseExample(string applicationBaseUrl, DateTime created, DateTime lastUpdated)
        {
            // Base URL "B" yields
            // "B/api/$metadata#Devices/Devices.AmazonS3CompatibleDevice/$entity".
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.AmazonS3CompatibleDevice/$entity";
            AgentDeviceId = 1;
            AgentId = 1;
            Name = "Cloud Storage";
            URL = "https://s3.obnolor.com";
            AccessKeyId = "access key";
            BucketName = "bucket";
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            Domain = "domain";
            MachineName = "machine name";
            // The secret access key and the encryption key are not set in the response. Encrypted
            // = true stands in their place.
            StatusType = DeviceStatusType.AddDevicePending;
            Status = "New device added by admin";
            LastUpdated = lastUpdated;
            Created = created;
            Managed = true;
            Encrypted = true;
            Quota = false;
        }

        [JsonProperty(PropertyName = "@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
