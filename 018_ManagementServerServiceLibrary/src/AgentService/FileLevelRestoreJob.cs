using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Json serializable class used to instruct a client to perform a job to restore individual files from a backup.
    /// </summary>
    /// <remarks>
    /// Called Restore from and Restore to files on the UI.
    /// </remarks>
    [DataContract(Name = "FileLevelRestoreJob", Namespace = "http://alsanix/managementserver")]
    public class FileLevelRestoreJob : RestoreJob
    {
    }
}
