/*
 * Defines the abstract base for storage-server creation requests. Its attributes register each
 * concrete request type under a discriminator string, so the JSON converter can choose the
 * subclass when reading.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema;
using NJsonSchema.Converters;
using ManagementServer.Web.Common.Serialization;

namespace ManagementServer.Web.Common.Models.StorageServers
{
	[JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
	[KnownType(typeof(CreateAmazonS3CompatibleStorageServerRequest))]
	[KnownType(typeof(CreateObnoLorStorageServerRequest))]
    [JsonInheritance("#StorageServer.CreateAmazonS3CompatibleStorageServerRequest", typeof(CreateAmazonS3CompatibleStorageServerRequest))]
	[JsonInheritance(CreateObnoLorStorageServerRequest.OdataType, typeof(CreateObnoLorStorageServerRequest))]
	public abstract class CreateStorageServerRequest
	{
	}
}
