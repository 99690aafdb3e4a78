/*
 * Builds the sample response for a created S3 compatible device that has a quota. It reuses the
 * plain response example as its base, then sets every field again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.AmazonS3CompatibleDevice", typeof(CreateAmazonS3CompatibleDeviceWithQuotaResponseExample))]
    public class CreateAmazonS3CompatibleDeviceWithQuotaResponseExample : CreateAmazonS3CompatibleDeviceResponseExample
    {
        /// <summary>
        /// The base constructor runs first. The assignments below then overwrite its values. The
        /// real differences are Encrypted = false, Quota = true and QuotaInGigabytes = 2038.
        /// </summary>
        public CreateAmazonS3CompatibleDeviceWithQuotaResponseExample(string applicationBaseUrl, DateTime created, DateTime lastUpdated) : base(applicationBaseUrl, created, lastUpdated)
        {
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
            StatusType = DeviceStatusType.AddDevicePending;
            Status = "New device added by admin";
            LastUpdated = lastUpdated;
            Created = created;
            Managed = true;
            Encrypted = false;
            Quota = true;
            QuotaInGigabytes = 2038;
        }
        [JsonProperty(PropertyName = "@odata.context")]
        public override string ODataContext { get; internal set; }
    }
}
