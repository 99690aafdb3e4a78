/*
 * Builds the sample list reply that the API documentation shows for Amazon S3 compatible storage
 * servers. GetExample fills an OData value wrapper with one sample server, and the nested wrapper
 * class adds the @odata.context link. The base class supplies ApplicationBaseUrl and the example
 * values provider, which seed the context link and the sample timestamps.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNet.OData;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.List
{
    public class ListAmazonS3CompatibleStorageServersResponseExample : OpenApiExampleProvider<ListAmazonS3CompatibleStorageServersResponseExample.ODataValueWithListAmazonS3CompatibleStorageServersContext>
    {
        public ListAmazonS3CompatibleStorageServersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) 
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Builds a new object on each call. The list becomes an IQueryable only because the OData
        /// value wrapper is typed that way. No secret access key is set, so the sample shows none.
        /// </summary>
        public override ODataValueWithListAmazonS3CompatibleStorageServersContext GetExample()
        {
            decimal usedBytesExample = 42;
            // All three calculation times derive from this one value. With a provider time T, the
            // sample shows started at T minus two days, completed at T minus one day and restarted
            // at T.
            DateTime usedBytesLastCalculationStarted = SwaggerExampleQueryStringValuesProvider.DateTime;

            return new ODataValueWithListAmazonS3CompatibleStorageServersContext(ApplicationBaseUrl)
            {
                Value = new List<ListUserAmazonS3CompatibleStorageServersResponseExample.AmazonS3CompatibleStorageServerExampleResponse>
                {
                    new ListUserAmazonS3CompatibleStorageServersResponseExample.AmazonS3CompatibleStorageServerExampleResponse
                    {
                        StorageServerId = 1,
                        Name = "My Amazon S3 compatible storage server",
                        Url = "https://s3.backupstorage.example",
                        AccessKeyId = "access key",
                        BucketName = "bucket",
                        UserIsRequiredToEnterBackupClientLicenseKey = true,
                        TermsAndConditions = "Terms and conditions",
                        IsDefault = true,
                        Timeout = TimeSpan.FromSeconds(100),
                        UsedBytes = usedBytesExample,
                        UsedBytesLastCalculationStarted = usedBytesLastCalculationStarted.AddDays(-2),
                        UsedBytesLastCalculationCompleted = usedBytesLastCalculationStarted.AddDays(-1),
                        UsedBytesCalculationRestarted = usedBytesLastCalculationStarted,
                    },
                }.AsQueryable()
            };
        }

        public class ODataValueWithListAmazonS3CompatibleStorageServersContext : ODataValue<IQueryable<ListUserAmazonS3CompatibleStorageServersResponseExample.AmazonS3CompatibleStorageServerExampleResponse>>
        {
            public ODataValueWithListAmazonS3CompatibleStorageServersContext(string applicationBaseUrl)
            {
                // Appends the metadata path for the Amazon S3 compatible subtype directly to the
                // base URL, so the context names that derived type within the StorageServers set.
                ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.AmazonS3CompatibleStorageServer";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
