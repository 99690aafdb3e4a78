/*
 * Supplies one Swagger response example for an S3-compatible storage server list. It holds a
 * single sample server wrapped in an OData value whose context points at the
 * StorageServer.AmazonS3CompatibleStorageServer type cast of StorageServers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.List
{
    public class ListUserAmazonS3CompatibleStorageServersResponseExample : OpenApiExampleProvider<ListUserAmazonS3CompatibleStorageServersResponseExample.ODataValueWithAmazonS3CompatibleStorageServersContext>
    {
        public ListUserAmazonS3CompatibleStorageServersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithAmazonS3CompatibleStorageServersContext GetExample()
        {
            // Assigned unchanged to UsedBytes below.
            var usedBytes = -1;
            var s3 = new AmazonS3CompatibleStorageServerExampleResponse
            {
                StorageServerId = 1,
                Name = "My Amazon S3 compatible storage server",
                Url = "https://s3.storage.example",
                AccessKeyId = "access key",
                BucketName = "bucket",
                UserIsRequiredToEnterBackupClientLicenseKey = true,
                TermsAndConditions = "Terms and conditions",
                IsDefault = true,
                Timeout = TimeSpan.FromSeconds(100),
                UsedBytes = usedBytes
            };

            // The sample goes into a one-element array exposed as IQueryable to match the Value
            // type.
            return new ODataValueWithAmazonS3CompatibleStorageServersContext(this.ApplicationBaseUrl) { Value = new[] { s3 }.AsQueryable() };
        }

        /// <summary>
        /// Adds no members. It exists so that ForceDefaultJsonConverter serialises the sample
        /// instead of the base type's default serialisation.
        /// </summary>
        [JsonConverter(typeof(ForceDefaultJsonConverter))]
        public class AmazonS3CompatibleStorageServerExampleResponse : AmazonS3CompatibleStorageServer
        {
        }

        /// <summary>
        /// Value is typed to the subclass so the converter attribute applies to every element.
        /// </summary>
        public class ODataValueWithAmazonS3CompatibleStorageServersContext : ODataValue<IQueryable<AmazonS3CompatibleStorageServerExampleResponse>>
        {
            public ODataValueWithAmazonS3CompatibleStorageServersContext(string applicationBaseUrl)
            {
                // The context ends with the same type-cast segment as the S3-compatible endpoint's
                // OData route.
                ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.AmazonS3CompatibleStorageServer";
            }

            [JsonProperty("@odata.context")]
            public virtual string? ODataContext { get; internal set; }
        }
    }
}
