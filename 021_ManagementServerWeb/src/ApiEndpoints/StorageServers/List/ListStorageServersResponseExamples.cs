/*
 * Supplies three Swagger response examples for the untyped storage server list. It builds one
 * sample S3-compatible server and one sample ObnoLor server, then yields "Multiple storage
 * servers" with both, plus one example for each type alone. Each example wraps its servers in an
 * OData value whose "@odata.context" comes from the application base URL.
 */
#nullable enable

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
    public class ListStorageServersResponseExamples : MultipleExamplesProvider<ListStorageServersResponseExamples.ODataValueWithStorageServersContext<IQueryable<StorageServer>>>
    {
        public ListStorageServersResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// This is an iterator: the samples are built on each enumeration, and the time is read
        /// again each time.
        /// </summary>
        public override IEnumerable<IOpenApiExample<ODataValueWithStorageServersContext<IQueryable<StorageServer>>>> GetExamples()
        {
            // Both S3 timestamps below are offsets from this value, so calculation completed is
            // always one day after it started. For example, if now is the 10th, started is the 8th
            // and completed is the 9th.
            var now = SwaggerExampleQueryStringValuesProvider.DateTime;

            var amazonS3CompatibleStorageServer = new AmazonS3CompatibleStorageServer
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
                UsedBytesLastCalculationStarted = now.AddDays(-2),
                UsedBytesLastCalculationCompleted = now.AddDays(-1)
            };

            // Both samples use StorageServerId 1; the ids are not checked for clashes within a
            // combined example.
            var obnoLorStorageServer = new ObnoLorStorageServer
            {
                StorageServerId = 1,
                Url = "https://localhost/BackupServer/",
                ServerAddress = "localhost",
                ServerPort = 308,
                TermsAndConditions = "Terms and conditions",
                Enabled = true,
                Group = "Everyone",
                GroupStatus = global::ManagementServer.Common.GroupStatus.Active,
                GroupQuotaInMegabytes = 200,
                GroupQuotaSetting = global::ManagementServer.Common.GroupQuotaSetting.Off,
                GroupAtQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction,
                GroupNearQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                GroupNearQuotaPercent = 90,
                GroupOverQuotaAction = global::ManagementServer.Common.QuotaAction.DisableBackup,
                GroupOverQuotaPercent = 110,
                AccountStatus = global::ManagementServer.Common.AccountStatus.Active,
                AtQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction,
                LicenseStatus = global::ManagementServer.Common.LicenseStatus.Evaluation,
                DataCanBeRestoredUsingMasterDecryptionKey = true,
                MultipleComputersAllowed = false,
                MaximumNumberOfComputers = 1,
                RestrictDataToPrimaryStorage = true,
                QuotaInMegabytes = 200,
                QuotaSetting = global::ManagementServer.Common.QuotaSetting.Group,
                NearQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                NearQuotaPercent = 90,
                OverQuotaAction = global::ManagementServer.Common.QuotaAction.DisableBackup,
                OverQuotaPercent = 110,
                RestoreWindowLength = 1,
                RestoreWindowType = global::ManagementServer.Common.RestoreWindowType.Months,
                PrimaryStoragePath = "C:\\UserData",
                DeleteAccountAfterGracePeriod = false,
                DeleteAccountAfterGracePeriodDays = 0,
                CreateStorageServerGroupForEachUser = false,
                DisplayTermsAndConditions = false
            };

            // The servers go through the params array in this order, so the S3-compatible server
            // comes first, the same order the endpoint builds its list in.
            yield return ODataValueWithStorageServersSwaggerExample.Create("Multiple storage servers", ApplicationBaseUrl, amazonS3CompatibleStorageServer, obnoLorStorageServer);
            yield return ODataValueWithStorageServersSwaggerExample.Create("Amazon S3 Compatible Storage Server", ApplicationBaseUrl, amazonS3CompatibleStorageServer);
            yield return ODataValueWithStorageServersSwaggerExample.Create("ObnoLor Storage Server", ApplicationBaseUrl, obnoLorStorageServer);
        }

        /// <summary>
        /// Generic over T, so the same wrapper can carry other value types.
        /// </summary>
        public class ODataValueWithStorageServersContext<T> : ODataValue<T>
        {
            public ODataValueWithStorageServersContext(string applicationBaseUrl)
            {
                ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers";
            }

            [JsonProperty("@odata.context")]
            public virtual string? ODataContext { get; internal set; }
        }

        private static class ODataValueWithStorageServersSwaggerExample
        {
            /// <summary>
            /// The servers are copied into a new List before AsQueryable. Calling this with no
            /// servers gives an empty value.
            /// </summary>
            public static OpenApiExample<ODataValueWithStorageServersContext<IQueryable<StorageServer>>> Create(string name, string applicationBaseUrl, params StorageServer[] storageServers) =>
                new OpenApiExample<ODataValueWithStorageServersContext<IQueryable<StorageServer>>>(name, new ODataValueWithStorageServersContext<IQueryable<StorageServer>>(applicationBaseUrl)
                {
                    Value = new List<StorageServer>(storageServers).AsQueryable()
                });
        }
    }
}
