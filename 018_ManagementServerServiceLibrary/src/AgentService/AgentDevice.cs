/*
 * Abstract base data contract for agent storage devices, holding the identity, status, timestamps,
 * capacity and deletion flag that every derived device shares.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// DataContractSerializer can deserialize a derived type through an AgentDevice reference only
    /// if that type is listed here, so each new subclass needs its own KnownType entry.
    /// </summary>
    [DataContract(Name = "AgentDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(AgentXspDevice))]
    [KnownType(typeof(AgentAmazonS3CompatibleDevice))]
    [KnownType(typeof(AgentAmazonS3Device))]
    [KnownType(typeof(AgentFtpDevice))]
    [KnownType(typeof(AgentLocalDevice))]
    [KnownType(typeof(AgentSystemDevice))]
    [KnownType(typeof(AgentNetworkDevice))]
    public abstract class AgentDevice
    {
        [DataMember]
        public long? AgentId { get; set; }

        [DataMember]
        public long AgentDeviceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DeviceStatus { get; set; }

        [DataMember]
        public string DeviceStatusType { get; set; }

        [DataMember]
        public DateTime? DeviceStatusUpdated { get; set; }

        [DataMember]
        public DateTime Created { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Size and FreeSpace are nullable so an unknown capacity is sent as null instead of zero.
        /// </summary>
        [DataMember]
        public long? Size { get; set; }

        [DataMember]
        public long? FreeSpace { get; set; }

        [DataMember]
        public string FileSystem { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }
    }
}
