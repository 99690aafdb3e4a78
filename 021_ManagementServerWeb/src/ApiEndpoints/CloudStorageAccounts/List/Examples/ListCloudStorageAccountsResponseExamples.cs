/*
 * Builds the named Swagger response examples for two cloud storage account listings: a mixed list,
 * and a list of Amazon S3 compatible accounts only. Each provider's GetExamples builds sample
 * accounts whose relative dates are offsets from one DateTime taken from
 * SwaggerExampleQueryStringValuesProvider. It then passes them through a private static Create
 * helper into an OpenApiExample. The payload is an ODataValue subclass whose constructor builds
 * the @odata.context string from the application base URL, so each example carries the context
 * field of an OData response. Because GetExamples uses yield return, the accounts are built again
 * on each enumeration, and only when enumeration starts.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.List.Examples
{
    /// <summary>
    /// Adds no members; its only difference from the base model is the ForceDefaultJsonConverter
    /// attribute, so the S3-only examples below serialize through that converter while the base
    /// type is left as declared.
    /// </summary>
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class AmazonS3CompatibleCloudStorageAccountExampleResponse : AmazonS3CompatibleCloudStorageAccount
    {
    }

    /// <summary>
    /// Supplies the mixed-list examples, typed as an OData envelope over IQueryable of the
    /// CloudStorageAccount base type so ObnoLor and Amazon S3 compatible accounts can sit in one
    /// list.
    /// </summary>
    public class ListCloudStorageAccountsResponseExamples : MultipleExamplesProvider<ListCloudStorageAccountsResponseExamples.ODataValueWithCloudStorageAccountsContext<IQueryable<CloudStorageAccount>>>
    {
        /// <summary>
        /// ApplicationBaseUrl and SwaggerExampleQueryStringValuesProvider, used in GetExamples,
        /// come from the MultipleExamplesProvider base that these two dependencies are handed to.
        /// </summary>
        public ListCloudStorageAccountsResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<ODataValueWithCloudStorageAccountsContext<IQueryable<CloudStorageAccount>>>> GetExamples()
        {
            // Every relative date below is an offset from this one value, so expiration and
            // calculation times stay consistent with each other within one example set.
            var dateTime = this.SwaggerExampleQueryStringValuesProvider.DateTime;

            // 104857600 used plus 104857600 free bytes (100 MiB each) make up the 209715200-byte
            // quota, so QuotaPercent is 50; LastBackupDate is parsed from a fixed string, its
            // offset dropped by .DateTime and its kind set to UTC, so unlike the other dates it
            // does not move with dateTime.
            var cloudStorageAccount1 = new ObnoLorCloudStorageAccount()
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                StorageServerUserExists=true,
                GroupId = 3,
                GroupName = "Group1",
                UserName = "username1",
                BackupClientLicenseKey = "licensekey1",
                LastBackupDate = System.DateTime.SpecifyKind(System.DateTimeOffset.Parse("2022-04-27T10:00:00Z").DateTime, System.DateTimeKind.Utc),
                UsedBytes = 104857600,
                FreeBytes = 104857600,
                QuotaBytes= 209715200,
                CpuUtilizationPercent = 100,
                Enabled = true,
                AccountStatus = global::ManagementServer.Common.AccountStatus.Active,
                MasterKeyAccess = false,
                MultipleComputersAllowed = true,
                NumberOfComputers = 2,
                QuotaSetting = global::ManagementServer.Common.QuotaSetting.Group,
                NearQuotaPercent = 90,
                NearQuotaAction = global::ManagementServer.Common.QuotaAction.ReportWarning,
                AtQuotaAction = global::ManagementServer.Common.QuotaAction.DisableBackup,
                OverQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                OverQuotaPercent = 110,
                QuotaStatus = global::ManagementServer.Common.QuotaStatus.OverQuota,
                QuotaPercent = 50,
                RestoreWindowLength = 1,
                RestoreWindowType = global::ManagementServer.Common.RestoreWindowType.Weeks,
                LicenseStatus = global::ManagementServer.Common.LicenseStatus.Normal,
                PrimaryStorageId = 1,
                PrimaryStoragePath = "C:\\UserData",
                MultipleStorageEnabled = false,
                UserDataDirectory = "username1",
                UserOwnsDevice = false,
                RequireEnterPassword = false,
                ExpirationDate = dateTime.AddDays(30),
                DaysUntilExpiration=30
            };

            // The S3 sample expires one calendar year after dateTime, which is 365 or 366 days
            // depending on whether a leap day falls in between.
            var expirationDate = dateTime.AddYears(1);
            // Subtracting gives a TimeSpan; rounding its TotalDays below turns it into a whole day
            // count for DaysUntilExpiration.
            var expirationDaysUntilExpiration = expirationDate - dateTime;
            // QuotaBytes 1073741824 is 1 GiB, matching QuotaInGigabytes = 1; the used-space
            // calculation started two days and completed one day before dateTime.
            var cloudStorageAccount2 = new AmazonS3CompatibleCloudStorageAccount()
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                BackupClientLicenseKey = "licensekey2",
                ExpirationDate = expirationDate,
                DaysUntilExpiration = System.Math.Round(expirationDaysUntilExpiration.TotalDays),
                QuotaInGigabytes = 1,
                QuotaBytes = 1073741824,
                UsedBytesLastCalculationStarted = dateTime.AddDays(-2),
                UsedBytesLastCalculationCompleted = dateTime.AddDays(-1),
            };

            // The same two account objects are reused across three examples: the first lists both,
            // the next two show each alone.
            yield return ODataValueWithCloudStorageAccountsSwaggerExample.Create("Multiple cloud storage accounts", this.ApplicationBaseUrl, cloudStorageAccount1, cloudStorageAccount2);
            yield return ODataValueWithCloudStorageAccountsSwaggerExample.Create("ObnoLor Cloud Storage Account", this.ApplicationBaseUrl, cloudStorageAccount1);
            yield return ODataValueWithCloudStorageAccountsSwaggerExample.Create("Amazon S3 Compatible Cloud Storage Account", this.ApplicationBaseUrl, cloudStorageAccount2);
        }

        /// <summary>
        /// ODataValue supplies Value; this subclass adds the context annotation for the mixed list.
        /// </summary>
        public class ODataValueWithCloudStorageAccountsContext<T> : ODataValue<T>
        {
            public ODataValueWithCloudStorageAccountsContext(string applicationBaseUrl)
            {
                // The fragment names only the CloudStorageAccounts entity set, with no type-cast
                // segment, because the list holds more than one derived type.
                this.ODataContext =  applicationBaseUrl + "/api/$metadata#CloudStorageAccounts";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }

        /// <summary>
        /// Private and nested, so the S3 provider below can declare a helper of the same name
        /// without a clash.
        /// </summary>
        private static class ODataValueWithCloudStorageAccountsSwaggerExample
        {
            public static OpenApiExample<ODataValueWithCloudStorageAccountsContext<IQueryable<CloudStorageAccount>>> Create(string name, string applicationBaseUrl, params CloudStorageAccount[] cloudStorageAccounts)
            {
                // The params array is copied into a new List and exposed through AsQueryable to
                // match the IQueryable type argument; calling Create with no accounts gives an
                // example with an empty list.
                return new OpenApiExample<ODataValueWithCloudStorageAccountsContext<IQueryable<CloudStorageAccount>>>(name, new ODataValueWithCloudStorageAccountsContext<IQueryable<CloudStorageAccount>>(applicationBaseUrl)
                {
                    Value = new List<CloudStorageAccount>(cloudStorageAccounts).AsQueryable(),
                });
            }
        }
    }

    /// <summary>
    /// Supplies the S3-only examples; its element type is the example subtype, so both samples
    /// serialize through ForceDefaultJsonConverter.
    /// </summary>
    public class ListAmazonS3CompatibleCloudStorageAccountsResponseExamples : MultipleExamplesProvider<ListAmazonS3CompatibleCloudStorageAccountsResponseExamples.ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<IQueryable<AmazonS3CompatibleCloudStorageAccountExampleResponse>>>
    {
        public ListAmazonS3CompatibleCloudStorageAccountsResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<IQueryable<AmazonS3CompatibleCloudStorageAccountExampleResponse>>>> GetExamples()
        {
            var dateTime = this.SwaggerExampleQueryStringValuesProvider.DateTime;

            // Encrypted account with a license key, a 1 GiB quota and an expiration 30 days after
            // dateTime; DaysUntilExpiration is written as the literal 30 to match.
            var cloudStorageAccount1 = new AmazonS3CompatibleCloudStorageAccountExampleResponse()
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                BackupClientLicenseKey = "license key",
                Encrypted = true,
                QuotaInGigabytes = 1,
                UsedBytesLastCalculationStarted = dateTime.AddDays(-2),
                UsedBytesLastCalculationCompleted = dateTime.AddDays(-1),
                QuotaBytes = 1073741824,
                ExpirationDate = dateTime.AddDays(30),
                DaysUntilExpiration = 30,
            };

            // The L suffix makes the last multiplication 64-bit: 100*1024*1024 = 104857600 fits an
            // int, and times 1024 gives 107374182400, which is beyond the int range.
            var usedBytes = 100 * 1024 * 1024 * 1024L;
            // QuotaBytes 2183990870016 is exactly 2034 x 1073741824, matching QuotaInGigabytes;
            // 107374182400 used bytes over that quota is 100/2034 = 0.0491642..., which gives
            // QuotaPercent 4.916420845624385; UsedBytesCalculationRestarted is dateTime itself,
            // later than both earlier calculation timestamps.
            var cloudStorageAccount2 = new AmazonS3CompatibleCloudStorageAccountExampleResponse()
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                Encrypted = false,
                UsedBytes = usedBytes,
                UsedBytesLastCalculationStarted = dateTime.AddDays(-2),
                UsedBytesLastCalculationCompleted = dateTime.AddDays(-1),
                UsedBytesCalculationRestarted = dateTime,
                QuotaBytes = 2183990870016,
                QuotaStatus = global::ManagementServer.Common.QuotaStatus.OverQuota,
                QuotaPercent = 4.916420845624385,
                QuotaInGigabytes = 2034,
            };

            // One example per account; unlike the mixed provider, no example lists both.
            yield return ODataValueWithCloudStorageAccountsSwaggerExample.Create("Amazon S3 compatible cloud storage accounts", this.ApplicationBaseUrl, cloudStorageAccount1);
            yield return ODataValueWithCloudStorageAccountsSwaggerExample.Create("Amazon S3 compatible cloud storage accounts with quota", this.ApplicationBaseUrl, cloudStorageAccount2);
        }

        public class ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<T> : ODataValue<T>
        {
            public ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext(string applicationBaseUrl)
            {
                // The type-cast segment after the entity set narrows the context to the
                // AmazonS3CompatibleCloudStorageAccount derived type, matching a list that holds
                // only that type.
                this.ODataContext =  applicationBaseUrl + "/api/$metadata#CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }

        private static class ODataValueWithCloudStorageAccountsSwaggerExample
        {
            /// <summary>
            /// Mirrors the helper in the mixed provider but is typed to the example subtype, so it
            /// accepts only AmazonS3CompatibleCloudStorageAccountExampleResponse instances.
            /// </summary>
            public static OpenApiExample<ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<IQueryable<AmazonS3CompatibleCloudStorageAccountExampleResponse>>> Create(string name, string applicationBaseUrl, params AmazonS3CompatibleCloudStorageAccountExampleResponse[] cloudStorageAccounts)
            {
                return new OpenApiExample<ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<IQueryable<AmazonS3CompatibleCloudStorageAccountExampleResponse>>>(name, new ODataValueWithAmazonS3CompatibleCloudStorageAccountsContext<IQueryable<AmazonS3CompatibleCloudStorageAccountExampleResponse>>(applicationBaseUrl)
                {
                    Value = new List<AmazonS3CompatibleCloudStorageAccountExampleResponse>(cloudStorageAccounts).AsQueryable(),
                });
            }
        }
    }
}
