using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Base class for devices that represent places on the system.
    /// </summary>
    [DataContract(Name = "AgentSystemDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentSystemDevice : AgentDevice
    {
        /// <summary>
        /// Gets or sets the sub-type of system device.
        /// </summary>
        /// <value>The type.</value>
        [DataMember]
        public string Type { get; set; }
    }
}
