/*
 * Empty abstract root of the create-account request bodies. Its attributes let a polymorphic
 * converter pick the concrete request class from the discriminator string, and the only registered
 * subtype is the Amazon S3 compatible request.
 */
using ManagementServer.Web.Common.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NJsonSchema.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    [KnownType(typeof(CreateAmazonS3CompatibleCloudStorageAccountRequest))]
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance(CreateAmazonS3CompatibleCloudStorageAccountRequest.OdataType, typeof(CreateAmazonS3CompatibleCloudStorageAccountRequest))]
    public abstract class CreateCloudStorageAccountRequest
    {
    }
}
