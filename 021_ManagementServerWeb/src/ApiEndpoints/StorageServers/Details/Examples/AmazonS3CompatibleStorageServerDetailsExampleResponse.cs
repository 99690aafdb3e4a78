/*
 * Provides the OpenAPI 200 sample for reading one Amazon S3 compatible server's details. The
 * response type adds an @odata.context built from the base URL, and the provider class fills the
 * sample values through GetExample using the ApplicationBaseUrl from its base class.
 */
using System;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Details.Examples
{
    /// <summary>
    /// Serialized through ForceDefaultJsonConverter rather than the default converter.
    /// </summary>
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class AmazonS3CompatibleStorageServerDetailsExampleResponse : AmazonS3CompatibleStorageServer
    {
        /// <summary>
        /// Sets only the context link; the provider sets every other property after construction.
        /// </summary>
        public AmazonS3CompatibleStorageServerDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.AmazonS3CompatibleStorageServer/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }

    /// <summary>
    /// Example provider that the details endpoint names in its OpenApiResponseExample attribute;
    /// its constructor just forwards the HTTP context accessor and query-string values provider to
    /// the base class.
    /// </summary>
    public class GetAmazonS3CompatibleStorageServerDetailsExampleResponse : OpenApiExampleProvider<AmazonS3CompatibleStorageServerDetailsExampleResponse>
    {
        public GetAmazonS3CompatibleStorageServerDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleStorageServerDetailsExampleResponse GetExample()
        {
            // Same values as the create response sample: id 1, default true and a 100-second
            // timeout.
            return new AmazonS3CompatibleStorageServerDetailsExampleResponse(ApplicationBaseUrl)
            {
                StorageServerId = 1,
                Name = "Amazon S3 Compatible Storage Server",
                Url = "https://s3.storage.example",
                AccessKeyId = "access key",
                BucketName = "bucket",
                UserIsRequiredToEnterBackupClientLicenseKey = true,
                TermsAndConditions = "Terms and conditions",
                IsDefault = true,
                Timeout = TimeSpan.FromSeconds(100),
            };
        }
    }
}
