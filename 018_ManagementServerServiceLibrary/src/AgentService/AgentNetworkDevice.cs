/*
 * Device contract for a network path with domain account credentials, with the same four members
 * as AgentLocalDevice but no managed flag or key.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    [DataContract(Name = "AgentNetworkDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentNetworkDevice : AgentDevice
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
