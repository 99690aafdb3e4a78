/*
 * Abstract body of the create-device API. The JSON converter reads the OData type tag and builds
 * the matching one of three request classes. The nested validator then runs the rules written for
 * that class, chosen by the object's runtime type.
 */
using System.Runtime.Serialization;
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Serialization;
using ManagementServer.Web.Common.Validation.Agents.Devices;
using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.Common.Models.Agents.Devices
{
    /// <summary>
    /// Body of a create-device API call; the OData type tag picks the kind of device to add.
    /// </summary>
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance(CreateLocalDeviceRequest.OdataType, typeof(CreateLocalDeviceRequest))]
    [JsonInheritance(CreateAmazonS3CompatibleDeviceRequest.OdataType, typeof(CreateAmazonS3CompatibleDeviceRequest))]
    [JsonInheritance(CreateAmazonS3CompatibleDeviceFromCloudStorageAccount.OdataType, typeof(CreateAmazonS3CompatibleDeviceFromCloudStorageAccount))]
    [KnownType(typeof(CreateLocalDeviceRequest))]
    [KnownType(typeof(CreateAmazonS3CompatibleDeviceRequest))]
    [KnownType(typeof(CreateAmazonS3CompatibleDeviceFromCloudStorageAccount))]
    public abstract class CreateDeviceRequest : IDevice
    {
        public string Name { get; set; }

        /// <summary>
        /// Hands each kind of request to the device rules written for it.
        /// </summary>
        public class CreateDeviceRequestValidator : AbstractValidator<CreateDeviceRequest>
        {
            public CreateDeviceRequestValidator()
            {
                // RuleFor(x => x) targets the whole object. The inheritance validator runs the
                // entry whose type matches the object and skips the others.
                RuleFor(x => x).SetInheritanceValidator(x =>
                {
                    x.Add(new LocalDeviceValidator<CreateLocalDeviceRequest>(true));
                    // Both flags are set: the secret access key is required and the encryption key
                    // is validated.
                    x.Add(new AmazonS3CompatibleDeviceValidator<CreateAmazonS3CompatibleDeviceRequest>(true, true));
                    // Only the base rules apply, because this request carries no server, bucket or
                    // keys; those come from the cloud storage account.
                    x.Add(new AmazonS3CompatibleDeviceBaseValidator<CreateAmazonS3CompatibleDeviceFromCloudStorageAccount>());
                });
            }
        }
    }
}
