/*
 * Adds no members and serializes only the AgentDevice fields under its own contract name.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    [DataContract(Name = "AgentAmazonS3Device", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentAmazonS3Device : AgentDevice
    {
    }
}
