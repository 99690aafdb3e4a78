/*
 * Holds the settings shared by backup and restore policies. These are file filters by mask, dates,
 * size and attributes; log write and notify options; email delivery; a run-as account; before and
 * after commands; network credentials; and virus handling. The type is a serializable data
 * contract. Its three KnownType entries let the serializer produce BackupPolicySetting,
 * BackupPolicySetting2 or RestorePolicySettings where BasePolicySettings is the declared type.
 */
using System;

using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Any new subclass sent in place of this type needs its own KnownType entry here, or
    /// deserialization of that subclass fails.
    /// </summary>
    [DataContract(Name = "BasePolicySettings", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [KnownType(typeof(BackupPolicySetting))]
    [KnownType(typeof(BackupPolicySetting2))]
    [KnownType(typeof(RestorePolicySettings))]
    public class BasePolicySettings
    {
        [DataMember]
        public string IncludeMask { get; set; }

        [DataMember]
        public string ExcludeMask { get; set; }

        /// <summary>
        /// Each date bound is nullable, so an absent start or end is serialized as null rather than
        /// as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? DateCreatedStart { get; set; }

        [DataMember]
        public DateTime? DateCreatedEnd { get; set; }

        [DataMember]
        public DateTime? DateModifiedStart { get; set; }

        [DataMember]
        public DateTime? DateModifiedEnd { get; set; }

        [DataMember]
        public DateTime? DateAccessedStart { get; set; }

        [DataMember]
        public DateTime? DateAccessedEnd { get; set; }

        /// <summary>
        /// The size bounds are longs, so files larger than int.MaxValue bytes can be expressed.
        /// </summary>
        [DataMember]
        public long? FileSizeMin { get; set; }

        [DataMember]
        public long? FileSizeMax { get; set; }

        [DataMember]
        public ExcludeAttributes? ExcludeAttributes { get; set; }
        
        /// <summary>
        /// This property's type is LogMode, but without a DataMember name it is serialized as
        /// LogWriteOption.
        /// </summary>
        [DataMember]
        public LogMode LogWriteOption { get; set; }

        [DataMember]
        public LogNotifyOption LogNotifyOption { get; set; }

        [DataMember]
        public bool PrintLog { get; set; }

        [DataMember]
        public bool EmailLog { get; set; }

        [DataMember]
        public bool EmailLogAttachment { get; set; }

        [DataMember]
        public string EmailSendTo { get; set; }

        [DataMember]
        public string EmailSendCc { get; set; }

        [DataMember]
        public string EmailSendName { get; set; }

        [DataMember]
        public string EmailSendFrom { get; set; }

        [DataMember]
        public string EmailSMTPHost { get; set; }

        /// <summary>
        /// The nullable SMTP members are serialized as null when unset, so a reader gets null
        /// rather than zero or false.
        /// </summary>
        [DataMember]
        public int? EmailSMTPPort { get; set; }

        [DataMember]
        public bool? EmailSMTPAuthenticate { get; set; }

        [DataMember]
        public string EmailSMTPUserName { get; set; }

        [DataMember]
        public string EmailSMTPPassword { get; set; }

        [DataMember]
        public bool? EmailUseSsl { get; set; }

        [DataMember]
        public int? EmailRetries { get; set; }

        [DataMember]
        public int? EmailTimeout { get; set; }

        [DataMember]
        public string SecretKey { get; set; }

        [DataMember]
        public bool RunAsLoggedIn { get; set; }

        [DataMember]
        public string RunAsDomain { get; set; }

        [DataMember]
        public string RunAsUser { get; set; }

        [DataMember]
        public string RunAsPassword { get; set; }

        [DataMember]
        public string RunBefore { get; set; }

        [DataMember]
        public string RunAfter { get; set; }
        
        [DataMember]
        public string NetworkCredentialsDomain { get; set; }

        [DataMember]
        public string NetworkCredentialsUser { get; set; }

        [DataMember]
        public string NetworkCredentialsPassword { get; set; }

        [DataMember]
        public bool VirusEnabled { get; set; }

        [DataMember]
        public VirusInfectedFileAction VirusAction { get; set; }
    }
}
