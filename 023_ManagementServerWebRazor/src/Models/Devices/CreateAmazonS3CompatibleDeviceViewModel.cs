/*
 * Extends the create-device request with an encryption key confirmation field that is not
 * serialized. Its validator subclasses the generic shared device validator with both arguments
 * true, so all inherited rules run, and the MatchesEncryptionKey check on the confirmation is
 * added after them.
 */
using System.ComponentModel.DataAnnotations;

using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;
using ManagementServer.Web.Common.Validation.Agents.Devices;

using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.Razor.Models.Devices
{
    [JsonInheritanceAttribute("#Devices.CreateAmazonS3CompatibleDeviceRequest", typeof(CreateAmazonS3CompatibleDeviceViewModel))]
    public class CreateAmazonS3CompatibleDeviceViewModel : CreateAmazonS3CompatibleDeviceRequest, IAmazonS3CompatibleDeviceViewModel
    {
        [Display(Name = nameof(SharedResources.ConfirmEncryptionKey), ResourceType = typeof(SharedResources))]
        [JsonIgnore]
        public string ConfirmEncryptionKey { get; set; }

        public class CreateAmazonS3CompatibleDeviceViewModelValidator : AmazonS3CompatibleDeviceValidator<CreateAmazonS3CompatibleDeviceViewModel>
        {
            /// <summary>
            /// The validator for the existing-device view model passes false as the first argument
            /// instead.
            /// </summary>
            public CreateAmazonS3CompatibleDeviceViewModelValidator()
                : base(true, true)
            {
                RuleFor(x => x.ConfirmEncryptionKey).MatchesEncryptionKey();
            }
        }
    }
}
