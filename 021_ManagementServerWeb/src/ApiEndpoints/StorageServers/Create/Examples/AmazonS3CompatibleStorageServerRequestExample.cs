/*
 * Supplies OpenAPI sample bodies for creating an Amazon S3 compatible server: one request and one
 * response, each tagged with a JsonInheritance discriminator. The response sample repeats the
 * request's values, leaves out SecretAccessKey, and adds an id, the default flag, a timeout and an
 * @odata.context built from the base URL.
 */
using System;
using ManagementServer.Web.Common.Models.StorageServers;

using Converters = NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples
{
    /// <summary>
    /// The discriminator string ties this sample to the S3 compatible variant of the create
    /// request.
    /// </summary>
    [Converters.JsonInheritance("#StorageServer.CreateAmazonS3CompatibleStorageServerRequest", typeof(AmazonS3CompatibleStorageServerRequestExample))]
    public class AmazonS3CompatibleStorageServerRequestExample : CreateAmazonS3CompatibleStorageServerRequest
    {
        public AmazonS3CompatibleStorageServerRequestExample()
        {
            Name = "Amazon S3 Compatible Storage Server";
            Url = "https://s3.storage.example";
            AccessKeyId = "access key";
            SecretAccessKey = "secret access key";
            BucketName = "bucket";
            UserIsRequiredToEnterBackupClientLicenseKey = true;
            TermsAndConditions = "Terms and conditions";
        }
    }

    [Converters.JsonInheritance("#StorageServer.AmazonS3CompatibleStorageServer", typeof(AmazonS3CompatibleStorageServerResponseExample))]
    public class AmazonS3CompatibleStorageServerResponseExample : AmazonS3CompatibleStorageServer
    {
        public AmazonS3CompatibleStorageServerResponseExample(string applicationBaseUrl)
        {
            this.ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.AmazonS3CompatibleStorageServer/$entity";

            StorageServerId = 1;
            Name = "Amazon S3 Compatible Storage Server";
            Url = "https://s3.storage.example";
            AccessKeyId = "access key";
            BucketName = "bucket";
            UserIsRequiredToEnterBackupClientLicenseKey = true;
            TermsAndConditions = "Terms and conditions";
            IsDefault = true;
            Timeout = TimeSpan.FromSeconds(100);
        }

        [Newtonsoft.Json.JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
