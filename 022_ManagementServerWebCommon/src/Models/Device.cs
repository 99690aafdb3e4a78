/*
 * Abstract base of the storage devices an agent reports, as the API exchanges them.
 * Newtonsoft.Json reads and writes it through OdataTypeJsonInheritanceConverter, and the
 * JsonInheritance attributes pair each subclass's OdataType constant with that subclass. The
 * KnownType attributes list the same seven subclasses for DataContract-based serializers. The base
 * holds the fields every device shares: identity, owning agent, display data, status and optional
 * capacity figures.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ManagementServer.Web.Common.Models.Agents.Devices;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Common.Serialization;
using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A storage device of an agent. The OData type tag picks the concrete device; each subclass
    /// needs matching KnownType and JsonInheritance entries.
    /// </summary>
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance(AmazonS3Device.OdataType, typeof(AmazonS3Device))]
    [JsonInheritance(AmazonS3CompatibleDevice.OdataType, typeof(AmazonS3CompatibleDevice))]
    [JsonInheritance(CloudDevice.OdataType, typeof(CloudDevice))]
    [JsonInheritance(FtpDevice.OdataType, typeof(FtpDevice))]
    [JsonInheritance(LocalDevice.OdataType, typeof(LocalDevice))]
    [JsonInheritance(NetworkDevice.OdataType, typeof(NetworkDevice))]
    [JsonInheritance(SystemDevice.OdataType, typeof(SystemDevice))]
    [KnownType(typeof(AmazonS3Device))]
    [KnownType(typeof(AmazonS3CompatibleDevice))]
    [KnownType(typeof(CloudDevice))]
    [KnownType(typeof(FtpDevice))]
    [KnownType(typeof(LocalDevice))]
    [KnownType(typeof(NetworkDevice))]
    [KnownType(typeof(SystemDevice))]
    public abstract class Device : IDevice, IAgentDevice
    {
        /// <summary>
        /// Primary key of the device row; AgentId below links it to the agent that owns it.
        /// </summary>
        [Key]
        public long AgentDeviceId { get; set; }

        public long AgentId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The kind of device as shown to the user, e.g. "Local" or "Cloud".
        /// </summary>
        public string DisplayType { get; set; }

        public string Status { get; set; }

        public string StatusType { get; set; }

        /// <summary>
        /// Nullable, unlike Created and LastUpdated, so a device can exist with no status time
        /// recorded.
        /// </summary>
        public DateTime? StatusUpdated { get; set; }

        public DateTime Created { get; set; }

        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// Size, FreeSpace and FileSystem are nullable and left out of the JSON when null, so a
        /// device with no capacity or file system figures sends no such members rather than nulls.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? Size { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? FreeSpace { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FileSystem { get; set; }
    }
}
