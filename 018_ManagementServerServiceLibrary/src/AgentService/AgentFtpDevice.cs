/*
 * Carries only the inherited AgentDevice fields and is told apart on the wire solely by its
 * contract name.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    [DataContract(Name = "AgentFtpDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentFtpDevice : AgentDevice
    {
    }
}
