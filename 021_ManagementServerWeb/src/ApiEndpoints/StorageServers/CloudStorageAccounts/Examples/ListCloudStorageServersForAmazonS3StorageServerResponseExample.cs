/*
 * Supplies the sample response shown in the API documentation for listing the cloud storage
 * accounts of an Amazon S3 compatible storage server. GetExample returns one account inside an
 * OData value wrapper. The nested wrapper type adds the @odata.context link, built from the
 * application base URL that the base class provides. The account's timestamps are offsets from the
 * date supplied by the example query string provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.CloudStorageAccounts.Examples
{
    public class ListCloudStorageServersForAmazonS3StorageServerResponseExample : OpenApiExampleProvider<ListCloudStorageServersForAmazonS3StorageServerResponseExample.ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext>
    {
        #region Constructors
        public ListCloudStorageServersForAmazonS3StorageServerResponseExample(IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }
        #endregion

        #region GetExample
        public override ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext GetExample()
        {
            // Dates derive from this value so the sample stays consistent with the provider's
            // date: with a base of day D, the calculation started at D minus 2 days and completed
            // at D minus 1.
            var dateTime = SwaggerExampleQueryStringValuesProvider.DateTime;

            // The list is wrapped with AsQueryable because the wrapper's Value is typed as
            // IQueryable of the account model.
            return new ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext(ApplicationBaseUrl)
            {
                Value = new List<AmazonS3CompatibleCloudStorageAccount>()
                {
                    new AmazonS3CompatibleCloudStorageAccount()
                    {
                        CloudStorageAccountId = 1,
                        StorageServerId = 1,
                        UserName = "user_name",
                        BackupDirectory = "backup_directory",
                        Encrypted = false,
                        QuotaStatus = global::ManagementServer.Common.QuotaStatus.BelowQuota,
                        UsedBytesLastCalculationStarted = dateTime.AddDays(-2),
                        UsedBytesLastCalculationCompleted = dateTime.AddDays(-1),
                    }
                }.AsQueryable(),
            };
        }
        #endregion

        #region ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext
        public class ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext : ODataValue<IQueryable<AmazonS3CompatibleCloudStorageAccount>>
        {
            public ODataValueWithListCloudStorageServersForAmazonS3StorageServerContext(string applicationBaseUrl)
            {
                // Points at the metadata entry for the derived
                // AmazonS3CompatibleCloudStorageAccount type within the CloudStorageAccounts set,
                // appended to the base URL under /api.
                ODataContext = $"{applicationBaseUrl}/api/$metadata#CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
        #endregion
    }
}
