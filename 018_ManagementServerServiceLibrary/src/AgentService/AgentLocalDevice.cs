/*
 * Device contract for a filesystem path, adding the path, account credentials, a managed flag and
 * an encryption key to the base fields.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    [DataContract(Name = "AgentLocalDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentLocalDevice : AgentDevice
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Managed and EncryptionKey are what set this contract apart from AgentNetworkDevice.
        /// </summary>
        [DataMember]
        public bool Managed { get; set; }

        [DataMember]
        public string EncryptionKey { get; set; }
    }
}
