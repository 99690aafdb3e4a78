/*
 * Request model for creating an S3-compatible storage server. The constructor makes the new server
 * the default and sets a 100-second timeout. The nested validator pulls in the shared base rules
 * with the secret key required, then adds a Timeout range rule. Unlike the stored model's
 * validator, that rule has no NotNull.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using FluentValidation;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class CreateAmazonS3CompatibleStorageServerRequest : CreateStorageServerRequest, IAmazonS3CompatibleStorageServer
    {
        public const string OdataType = "#StorageServer.CreateAmazonS3CompatibleStorageServerRequest";

        public CreateAmazonS3CompatibleStorageServerRequest()
        {
            IsDefault = true;
            // 100 seconds equals 1,000,000,000 ticks, which is the value the stored model keeps in
            // TimeoutInTicks.
            Timeout = TimeSpan.FromSeconds(100);
        }

        [Display(Name = "Default", ResourceType = typeof(SharedResources))]
        public bool IsDefault { get; set; }

        [Display(Name = "URL", ResourceType = typeof(SharedResources))]
        public string Url { get; set; }

        [Display(Name = "Name", ResourceType = typeof(SharedResources))]
        public string Name { get; set; }

        [Display(Name = "AccessKeyId", ResourceType = typeof(SharedResources))]
        public string AccessKeyId { get; set; }

        /// <summary>
        /// Unlike the stored model, this property has no JsonProperty setting to drop it when null.
        /// </summary>
        [Display(Name = "SecretAccessKey", ResourceType = typeof(SharedResources))]
        [SerializeAsNullValue]
        public string SecretAccessKey { get; set; }

        [Display(Name = "BucketName", ResourceType = typeof(SharedResources))]
        public string BucketName { get; set; }

        [Display(Name = "UserIsRequiredToEnterBackupClientLicenseKey", ResourceType = typeof(SharedResources))]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        [Display(Name = "TermsAndConditions", ResourceType = typeof(SharedResources))]
        public string TermsAndConditions { get; set; }

        public TimeSpan? Timeout { get; set; }

        public class CreateAmazonS3CompatibleStorageServerRequestValidator : AbstractValidator<CreateAmazonS3CompatibleStorageServerRequest>
        {
            public CreateAmazonS3CompatibleStorageServerRequestValidator()
            {
                // Include merges the base rules into this validator. With
                // isSecretAccessKeyRequired true, a create request must supply a SecretAccessKey
                // of 1 to 256 characters, besides Name, Url, AccessKeyId and BucketName.
                Include(new AmazonS3CompatibleStorageServerBaseValidator<CreateAmazonS3CompatibleStorageServerRequest>(isSecretAccessKeyRequired: true));

                // There is no NotNull here, so whether a null Timeout passes is left to this range
                // extension. The message uses Timeout! when it formats a failing value.
                RuleFor(x => x.Timeout).WithinAmazonS3CompatibleStorageServerTimeoutRangeOrNull()
                    .WithMessage(x => "\'{PropertyName}\' must be -PT0.001S, or between PT0.0000001S and PT23H59M59S. You entered " + XmlConvert.ToString(x.Timeout!.Value) + ".");
            }
        }
    }
}
