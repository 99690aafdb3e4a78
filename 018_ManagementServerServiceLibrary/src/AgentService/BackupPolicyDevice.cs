using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents the target device for an agent policy.
    /// </summary>
    [DataContract(Name = "BackupPolicyDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(NetworkDevice))]
    [KnownType(typeof(CloudStorageDevice))]
    public class BackupPolicyDevice
    {
        /// <summary>
        /// Gets or sets a string representing the subtype of device.
        /// </summary>
        /// <value>The class id.</value>
        [DataMember]
        public string ClassId { get; set; }

        /// <summary>
        /// Gets or sets the policy id.
        /// </summary>
        /// <value>The policy id.</value>
        [DataMember]
        public long PolicyId { get; set; }

        /// <summary>
        /// Gets or sets the path of the device.
        /// </summary>
        /// <value>The device path.</value>
        [DataMember]
        public string DevicePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the media.
        /// </summary>
        /// <value>The name of the media.</value>
        [DataMember]
        public string MediaName { get; set; }

        /// <summary>
        /// Gets or sets the name of the session.
        /// </summary>
        /// <value>The name of the session.</value>
        [DataMember]
        public string SessionName { get; set; }
    }
}
