/*
 * Extends the shared Amazon S3 compatible device model with a confirmation field for the
 * encryption key, which is kept out of JSON. Its nested validator runs the shared device rules,
 * then checks the confirmation with the MatchesEncryptionKey rule.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.Razor.Models.Devices
{
    [JsonInheritanceAttribute("#Devices.AmazonS3CompatibleDevice", typeof(AmazonS3CompatibleDeviceViewModel))]
    public class AmazonS3CompatibleDeviceViewModel : AmazonS3CompatibleDevice, IAmazonS3CompatibleDeviceViewModel
    {
        [Display(Name = nameof(SharedResources.ConfirmEncryptionKey), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public string ConfirmEncryptionKey { get; set; }

        public class AmazonS3CompatibleDeviceViewModelValidator : AbstractValidator<AmazonS3CompatibleDeviceViewModel>
        {
            /// <summary>
            /// The caller supplies originallyEncrypted. The first base-validator argument is fixed
            /// at false here, while the create validator passes true for both arguments.
            /// </summary>
            public AmazonS3CompatibleDeviceViewModelValidator(bool originallyEncrypted)
            {
                Include(new AmazonS3CompatibleDeviceValidator(false, originallyEncrypted));

                RuleFor(x => x.ConfirmEncryptionKey).MatchesEncryptionKey();
            }
        }
    }
}
