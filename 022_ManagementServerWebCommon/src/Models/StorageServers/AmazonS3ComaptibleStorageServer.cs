/*
 * Models a stored S3-compatible storage server and validates it with FluentValidation. A generic
 * base validator holds the field rules shared by any IAmazonS3CompatibleStorageServer, and a
 * constructor flag decides whether the secret key is required. The nested validator reuses those
 * rules and adds a required, range-checked timeout. The timeout is held as a nullable tick count
 * that is left out of JSON, and the Timeout property converts to and from it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using FluentValidation;
using ManagementServer.Common.Validation;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class AmazonS3CompatibleStorageServer : StorageServer, IAmazonS3CompatibleStorageServer
    {
        public const string OdataType = "#StorageServer.AmazonS3CompatibleStorageServer";
        public const string StorageServerType = "StorageServer.AmazonS3CompatibleStorageServer";
        public const string DisplayType = "Amazon S3 Compatible Storage Server";

        [Display(Name = "Name", ResourceType = typeof(SharedResources))]
        public string Name { get; set; }

        [Display(Name = "URL", ResourceType = typeof(SharedResources))]
        public string Url { get; set; }

        [Display(Name = "AccessKeyId", ResourceType = typeof(SharedResources))]
        public string AccessKeyId { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore makes Json.NET leave this property out of the output when it is
        /// null.
        /// </summary>
        [Display(Name = "SecretAccessKey", ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [SerializeAsNullValue]
        public string SecretAccessKey { get; set; }

        [Display(Name = "BucketName", ResourceType = typeof(SharedResources))]
        public string BucketName { get; set; }

        /// <summary>
        /// Backing store for Timeout. Both accessors of Timeout read or write this tick count, so
        /// the two never disagree.
        /// </summary>
        [JsonIgnore]
        public long? TimeoutInTicks { get; set; }
        public TimeSpan? Timeout
        {
            // Example: 1,000,000,000 ticks gives 100 seconds. A null tick count gives a null
            // Timeout, not zero.
            get => TimeoutInTicks.HasValue ? new TimeSpan?(TimeSpan.FromTicks(TimeoutInTicks.Value)) : null;
            set => TimeoutInTicks = value?.Ticks;
        }

        public class AmazonS3CompatibleStorageServerValidator : AmazonS3CompatibleStorageServerBaseValidator<AmazonS3CompatibleStorageServer>
        {
            public AmazonS3CompatibleStorageServerValidator(bool isSecretAccessKeyRequired = false)
            : base(isSecretAccessKeyRequired)
            {
                // NotNull runs first. Under the base class's StopOnFirstFailure setting, a null
                // Timeout stops there, so the message and its Timeout! are only reached for the
                // range check. XmlConvert writes the value as an ISO 8601 duration.
                RuleFor(x => x.Timeout).NotNull().WithinAmazonS3CompatibleStorageServerTimeoutRange()
                    .WithMessage(x => "\'{PropertyName}\' must be -PT0.001S, or between PT0.0000001S and PT23H59M59S. You entered " + XmlConvert.ToString(x.Timeout!.Value) + ".");
            }
        }
    }

    public class AmazonS3CompatibleStorageServerBaseValidator<T> : AbstractValidator<T>
        where T : IAmazonS3CompatibleStorageServer
    {
        public AmazonS3CompatibleStorageServerBaseValidator(bool isSecretAccessKeyRequired = false)
        {
            // Set for the whole validator, so each rule stops at its first failure. For example,
            // an empty Name reports only NotEmpty, not Length(1, 50) as well.
            CascadeMode = CascadeMode.StopOnFirstFailure;
            RuleFor(x => x.Name).NotEmpty().Length(1, 50);
            RuleFor(x => x.Url).NotEmpty().Length(1, 256).Url();
            RuleFor(x => x.AccessKeyId).NotEmpty().Length(1, 128);

            if (isSecretAccessKeyRequired)
            {
                RuleFor(x => x.SecretAccessKey).NotEmpty().Length(1, 256);
            }
            else
            {
                // When the key is not required, null or empty passes; only the 256-character limit
                // applies.
                RuleFor(x => x.SecretAccessKey).Length(0, 256);
            }

            // A two-character bucket name fails; names of 3 to 63 characters pass.
            RuleFor(x => x.BucketName).NotEmpty().Length(3, 63);
        }
    }
}
