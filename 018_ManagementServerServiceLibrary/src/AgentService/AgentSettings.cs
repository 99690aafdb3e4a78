using System.Collections.Generic;

using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Devices, OS, and application settings for an agent (computer) running our software.
    /// </summary>
    [DataContract(Name = "AgentSettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentSettings
    {
        /// <summary>
        /// Gets or sets the operating system information.
        /// </summary>
        /// <value>The operating system information.</value>
        [DataMember]
        public OperatingSystemInformation OperatingSystemInformation { get; set; }

        /// <summary>
        /// Gets or sets the application information.
        /// </summary>
        /// <value>The application information.</value>
        [DataMember]
        public ApplicationInformation ApplicationInformation { get; set; }

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>The devices.</value>
        [DataMember]
        public List<AgentDevice> Devices { get; set; }
    }
}
