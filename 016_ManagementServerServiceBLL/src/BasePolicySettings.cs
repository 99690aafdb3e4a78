/*
 * Holds the settings that backup and restore policies share, as a data contract that can be sent
 * between services: file filters, logging, e-mail, run-as, network credentials and virus handling.
 * The KnownType attributes let the serializer accept BackupPolicySetting and BackupPolicySetting2
 * where a BasePolicySettings is declared. Without them, sending a derived instance fails.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// The settings a backup or restore policy shares (the agent service's BasePolicySettings contract is
    /// the wire form of this type).
    /// </summary>
    [DataContract]
    [KnownType(typeof(BackupPolicySetting))]
    [KnownType(typeof(BackupPolicySetting2))]
    public class BasePolicySettings
    {
        /// <summary>
        /// The serializer uses each member's property name as its wire name, because no Name is
        /// given. Renaming a property therefore breaks the match with the agent service's contract.
        /// </summary>
        [DataMember]
        public string IncludeMask { get; set; }

        [DataMember]
        public string ExcludeMask { get; set; }

        /// <summary>
        /// These are start and end pairs for the created, modified and accessed dates. Every bound
        /// is nullable and can be left out on its own.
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
        /// The lower and upper bound of a file-size filter. Both are nullable and independent of
        /// each other.
        /// </summary>
        [DataMember]
        public long? FileSizeMin { get; set; }

        [DataMember]
        public long? FileSizeMax { get; set; }

        /// <summary>
        /// Nullable, so "not set" stays separate from any value of the enum.
        /// </summary>
        [DataMember]
        public ExcludeAttributes? ExcludeAttributes { get; set; }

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

        /// <summary>
        /// These are the log e-mail's own SMTP settings, kept apart from EmailServerSettings. Port,
        /// authentication, SSL, retries and timeout are nullable and may be left unset.
        /// </summary>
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

        /// <summary>
        /// Goes with RunAsDomain, RunAsUser and RunAsPassword, which give the account for the
        /// run-as options.
        /// </summary>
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

        /// <summary>
        /// Goes with VirusAction, which gives what happens to an infected file.
        /// </summary>
        [DataMember]
        public bool VirusEnabled { get; set; }

        [DataMember]
        public VirusInfectedFileAction VirusAction { get; set; }
    }
}
