/*
 * Supplies the response examples for the PATCH device operation, together with the quota example
 * classes used by both the request and response lists. GetExamples yields a plain device and a
 * quota device, each built with ApplicationBaseUrl and the sample date. The quota request class
 * fills the same fields as the plain request example and adds Quota with a size. The quota
 * response class mirrors the plain response but is marked Managed.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{
    public class PatchAmazonS3CompatibleDeviceResponseExample : MultipleExamplesProvider<AmazonS3CompatibleDeviceDetailsExampleResponse>
    {
        public override IEnumerable<IOpenApiExample<AmazonS3CompatibleDeviceDetailsExampleResponse>> GetExamples()
        {
            // Managed false alongside Quota false agrees with the endpoint, which rejects a quota
            // size for a device that is not managed. No SecretAccessKey appears here, unlike in
            // the request examples.
            yield return new OpenApiExample<AmazonS3CompatibleDeviceDetailsExampleResponse>("Amazon S3 compatible device", new AmazonS3CompatibleDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My Amazon S3 compatible device",
                URL = "http://s3.storage.example",
                AccessKeyId = "access key id",
                BucketName = "bucket name",
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                Domain = "domain1",
                MachineName = "machine1",
                Encrypted = true,
                Status = "Device settings updated by admin",
                StatusUpdated = SwaggerExampleQueryStringValuesProvider.DateTime,
                StatusType = "Add Device Pending",
                Quota = false,
                Managed = false
            });

            yield return new OpenApiExample<AmazonS3CompatibleDeviceDetailsExampleResponse>("Amazon S3 compatible device with quota", new PatchAmazonS3CompatibleDeviceWithQuotaResponseExample(ApplicationBaseUrl, SwaggerExampleQueryStringValuesProvider.DateTime));
        }

        /// <summary>
        /// Both arguments are passed to the base class unchanged.
        /// </summary>
        public PatchAmazonS3CompatibleDeviceResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }
    }

    public class PatchAmazonS3CompatibleDeviceWithQuotaRequestExample : PatchAmazonS3CompatibleDeviceRequestExample
    {
        public PatchAmazonS3CompatibleDeviceWithQuotaRequestExample()
        {
            Name = "My Amazon S3 compatible device";
            URL = "http://s3.storage.example";
            AccessKeyId = "access key id";
            SecretAccessKey = "secret access key";
            BucketName = "bucket name";
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            Domain = "domain1";
            MachineName = "machine1";
            Encrypted = true;

            Quota = true;
            // The endpoint accepts this size only for a managed device whose stored row has no
            // cloud storage account id; any other device gets 400 for this body.
            QuotaInGigabytes = 2038;
        }
    }

    public class PatchAmazonS3CompatibleDeviceWithQuotaResponseExample : AmazonS3CompatibleDeviceDetailsExampleResponse
    {
        /// <summary>
        /// The created argument becomes StatusUpdated, so the caller chooses the date shown.
        /// </summary>
        public PatchAmazonS3CompatibleDeviceWithQuotaResponseExample(string applicationBaseUrl, DateTime created) : base(applicationBaseUrl)
        {
            AgentId = 1;
            AgentDeviceId = 1;
            Name = "My Amazon S3 compatible device";
            URL = "http://s3.storage.example";
            AccessKeyId = "access key id";
            BucketName = "bucket name";
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            Domain = "domain1";
            MachineName = "machine1";
            Encrypted = true;
            Status = "Device settings updated by admin";
            StatusUpdated = created;
            StatusType = "Add Device Pending";
            // Managed true is required for the endpoint to keep a quota size, which is why the
            // quota example sets it while the plain one does not.
            Managed = true;

            Quota = true;
            QuotaInGigabytes = 2038;
        }
    }
}
