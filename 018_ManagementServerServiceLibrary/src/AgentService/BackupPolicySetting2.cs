/*
 * Extends the backup settings with the after-backup action, email subject and server type, and
 * retention options. BackupVerify is hidden by a property of a different type that is serialized
 * as BackupVerify2.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    [DataContract(Name = "BackupPolicySetting2", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySetting2 : BackupPolicySetting
    {
        /// <summary>
        /// The hidden base bool is still serialized under BackupVerify. Code that holds the object
        /// as BackupPolicySetting reads that bool, not this mode.
        /// </summary>
        [DataMember(Name = "BackupVerify2")]
        public new BackupVerifyMode BackupVerify { get; set; }
        
        [DataMember]
        public AfterBackupAction AfterBackupAction { get; set; }

        [DataMember]
        public string EmailSubject { get; set; }

        [DataMember]
        public SMTPServerType EmailServerType { get; set; }

        [DataMember]
        public RetentionTypes? RetentionType { get; set; }

        [DataMember]
        public byte? RetentionPeriod { get; set; }
    }
}
