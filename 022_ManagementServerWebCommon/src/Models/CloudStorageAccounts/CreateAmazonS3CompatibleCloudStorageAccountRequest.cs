/*
 * Request body for creating an Amazon S3 compatible cloud storage account, one concrete subtype of
 * the polymorphic create request. Its OdataType constant is the discriminator the base class
 * registers, so JSON carrying that value is read into this class. Validation rules come from the
 * shared AmazonS3CompatibleCloudStorageAccountValidator base, which the nested validator only
 * configures through its constructor.
 */
using FluentValidation;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Serialization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using NJsonSchema.Converters;
using System.ComponentModel.DataAnnotations;
using Attributes_OData = ManagementServer.Web.Common.Attributes.OData;
using ModelsAttributes = ManagementServer.Web.Common.Models.Attributes;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class CreateAmazonS3CompatibleCloudStorageAccountRequest : CreateCloudStorageAccountRequest, IAmazonS3CompatibleCloudStorageAccount, IAmazonS3CompatibleUserNameBackupDirectory
    {
        /// <summary>
        /// Built with nameof, so it evaluates to
        /// "#CloudStorageAccount.CreateAmazonS3CompatibleCloudStorageAccountRequest" and follows
        /// any rename of either class.
        /// </summary>
        public const string OdataType = "#" + nameof(CloudStorageAccount) + "." + nameof(CreateAmazonS3CompatibleCloudStorageAccountRequest);

        [Display(Name = "Storage server")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? StorageServerId { get; set; }

        /// <summary>
        /// UserName and BackupDirectory have no NullValueHandling setting, so how nulls are written
        /// for them falls back to the serializer settings instead of being ignored.
        /// </summary>
        [Display(Name = nameof(SharedResources.UserName), ResourceType = typeof(SharedResources))]
        public string UserName { get; set; }

        [Display(Name = nameof(SharedResources.BackupDirectory), ResourceType = typeof(SharedResources))]
        public string BackupDirectory { get; set; }

        [Display(Name = nameof(SharedResources.BackupClientLicenseKey), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientLicenseKey { get; set; }

        [Display(Name = nameof(SharedResources.EncryptionKey), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Attributes_OData.SerializeAsNullValue]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Quota is given here in whole gigabytes, unlike the byte counts on CloudStorageAccount.
        /// </summary>
        [Display(Name = nameof(SharedResources.QuotaInGigabytes), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? QuotaInGigabytes { get; set; }

        public class CreateAmazonS3CompatibleCloudStorageAccountRequestValidator : AmazonS3CompatibleCloudStorageAccountValidator<CreateAmazonS3CompatibleCloudStorageAccountRequest>
        {
            /// <summary>
            /// Passes null as the base validator's fourth argument and hands the other three
            /// straight through.
            /// </summary>
            public CreateAmazonS3CompatibleCloudStorageAccountRequestValidator(CloudStorageAccountRepository cloudStorageAccountRepository, ILicenseService licenseService, ILoggerFactory loggerFactory)
                : base(cloudStorageAccountRepository, licenseService, loggerFactory, null)
            {
            }
        }
    }
}
