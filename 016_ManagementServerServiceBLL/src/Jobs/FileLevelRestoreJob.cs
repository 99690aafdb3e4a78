/*
 * Empty concrete restore job, serialized under its own contract name.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    using System.Runtime.Serialization;

    [DataContract(Name = "FileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class FileLevelRestoreJob : RestoreJob
    {
    }
}
