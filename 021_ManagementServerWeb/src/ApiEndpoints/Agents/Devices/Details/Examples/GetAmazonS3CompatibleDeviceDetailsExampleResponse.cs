/*
 * Builds the 200 example shown in the OpenAPI docs for the S3-compatible device details endpoint.
 * It fills an AmazonS3CompatibleDeviceDetailsExampleResponse with fixed sample values. The base
 * provider receives the HTTP context accessor and query-string values provider, and it supplies
 * the ApplicationBaseUrl used to build the context link.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetAmazonS3CompatibleDeviceDetailsExampleResponse : OpenApiExampleProvider<AmazonS3CompatibleDeviceDetailsExampleResponse>
    {
        public GetAmazonS3CompatibleDeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleDeviceDetailsExampleResponse GetExample()
        {
            // ApplicationBaseUrl comes from the base class and becomes the prefix of
            // @odata.context. Encrypted, Managed and Quota are all true, with a quota of 2038
            // gigabytes.
            return new AmazonS3CompatibleDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My Amazon S3 compatible device",
                URL = "http://s3.backupvendor.example",
                AccessKeyId = "access key id",
                BucketName = "bucket name",
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                Domain = "domain1",
                MachineName = "machine1",
                Encrypted = true,
                Status = "New device added by user1",
                StatusType = "Success",
                Managed = true,
                Quota = true,
                QuotaInGigabytes = 2038
            };
        }
    }
}
