/*
 * Memberless local path; only its contract name sets it apart from network paths.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "LocalPath", Namespace = "http://alsanix/managementserver")]
    public class LocalPath : FileSystemPath
    {
    }
}
