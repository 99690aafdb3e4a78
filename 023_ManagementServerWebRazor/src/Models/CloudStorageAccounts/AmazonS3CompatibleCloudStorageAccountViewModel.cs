/*
 * Defines the Razor view models for an existing Amazon S3 compatible cloud storage account and for
 * creating one. Each extends the matching shared model or request with form fields, most of them
 * excluded from JSON. Both implement one interface, so code typed against it can take either. The
 * create model carries a nested FluentValidation validator that reuses the shared base rules.
 */
using System.ComponentModel.DataAnnotations;

using FluentValidation;

using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;

using Newtonsoft.Json;
using ManagementServer.Web.Razor.Validation;
using Microsoft.Extensions.Logging;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;

namespace ManagementServer.Web.Razor.Models.CloudStorageAccounts
{
    /// <summary>
    /// Ties the discriminator key to this type for NJsonSchema's inheritance handling.
    /// </summary>
    [NJsonSchema.Converters.JsonInheritanceAttribute("#CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount", typeof(AmazonS3CompatibleCloudStorageAccountViewModel))]
    public class AmazonS3CompatibleCloudStorageAccountViewModel : AmazonS3CompatibleCloudStorageAccount, IAmazonS3CompatibleCloudStorageAccountViewModel
    {
        /// <summary>
        /// JsonIgnore keeps this form-only field out of any JSON serialized from the model.
        /// </summary>
        [Display(Name = nameof(SharedResources.ConfirmEncryptionKey), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public string ConfirmEncryptionKey { get; set; }

        [Display(Name = nameof(SharedResources.UseExistingStorageServer), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public bool UseExistingStorageServer { get; set; }

        [Display(Name = nameof(SharedResources.UseDefaultStorageServer), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public bool UseDefaultStorageServer { get; set; }

        /// <summary>
        /// Rebuilt on each read. For example, UserName u1 and BackupDirectory daily give Appl
        /// u1/daily/, and a null part becomes empty text.
        /// </summary>
        [JsonIgnore]
        public string Folder => $"Appl {UserName}/{BackupDirectory}/";

        /// <summary>
        /// NullValueHandling.Include writes the property as null instead of omitting it, even when
        /// the serializer settings drop nulls.
        /// </summary>
        [Display(Name = nameof(SharedResources.QuotaInGigabytes), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int? QuotaInGigabytes { get; set; }

        [Display(Name = nameof(SharedResources.BackupClientLicenseKey), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public string BackupClientLicenseKey { get; set; }
    }

    [NJsonSchema.Converters.JsonInheritanceAttribute("#CloudStorageAccount.CreateAmazonS3CompatibleCloudStorageAccountRequest", typeof(CreateAmazonS3CompatibleCloudStorageAccountViewModel))]
    public class CreateAmazonS3CompatibleCloudStorageAccountViewModel : CreateAmazonS3CompatibleCloudStorageAccountRequest, IAmazonS3CompatibleCloudStorageAccountViewModel
    {
        [Display(Name = nameof(SharedResources.ConfirmEncryptionKey), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public string ConfirmEncryptionKey { get; set; }

        /// <summary>
        /// Unlike its counterpart in the account view model, this flag has no JsonIgnore and is
        /// serialized.
        /// </summary>
        [Display(Name = nameof(SharedResources.UseDefaultStorageServer), ResourceType = typeof(SharedResources))]
        public bool UseDefaultStorageServer { get; set; }

        public class CreateAmazonS3CompatibleCloudStorageAccountViewModelValidator : AbstractValidator<CreateAmazonS3CompatibleCloudStorageAccountViewModel>
        {
            /// <summary>
            /// The optional account id defaults to null. Like the other dependencies, it is passed
            /// unchanged to the base validator, whose rules Include adds to this one.
            /// </summary>
            public CreateAmazonS3CompatibleCloudStorageAccountViewModelValidator(CloudStorageAccountRepository cloudStorageAccountRepository, ILicenseService licenseService, ILoggerFactory loggerFactory, long? cloudStorageAccountId = default)
            {
                Include(new AmazonS3CompatibleCloudStorageAccountBaseValidator<CreateAmazonS3CompatibleCloudStorageAccountViewModel>(cloudStorageAccountRepository, licenseService, loggerFactory, cloudStorageAccountId));
            }
        }
    }
}
