using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents a the target storage device with the cloud for an agent policy.
    /// </summary>
    [DataContract(Name = "CloudStorageDevice", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class CloudStorageDevice : BackupPolicyDevice
    {
    }
}
