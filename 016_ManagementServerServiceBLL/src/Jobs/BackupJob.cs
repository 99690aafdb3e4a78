/*
 * Extends the shared job data contract with a schedule trigger and two permission flags. Each is a
 * plain serialized property with no logic.
 */
namespace ManagementServer.Service.BLL.Jobs
{
    using System.Runtime.Serialization;

    using Schedule;

    [DataContract(Name = "BackupJob", Namespace = "http://alsanix/managementserver")]
    public class BackupJob: Job, IBackupJob
    {
        [DataMember]
        public Trigger Trigger { get; set; }

        [DataMember]
        public bool CanStart { get; set; }

        [DataMember]
        public bool CanConvertToPolicy { get; set; }
    }
}
