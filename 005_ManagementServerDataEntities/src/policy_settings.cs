/*
 * Holds the per-policy settings row: file filters (include and exclude masks, date ranges, size
 * bounds, excluded attributes), backup options, log and e-mail notification options, run-as and
 * network credentials, commands run before and after, virus options, disaster-recovery image
 * options and encryption type. All of these are plain auto-properties with no logic. The only
 * behaviour is the one-to-one link with policy, kept consistent through PolicyId and the policy
 * navigation property as in policy_device and policy_schedule.
 */
namespace ManagementServer.DataEntities
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class policy_settings
    {
        #region Primitive Properties
    
        /// <summary>
        /// Holds the key shared with the owning policy. A value that differs from the linked
        /// policy's id first sets policy to null, and only then is stored. Through Fixuppolicy this
        /// also clears that policy's policy_settings. So after settings.PolicyId = 12 on settings
        /// linked to policy 5, both sides are unlinked.
        /// </summary>
        public virtual long PolicyId
        {
            get
            {
                return _policyId;
            }
            set
            {
                if (_policyId != value)
                {
                    if (policy != null && policy.PolicyId != value)
                    {
                        policy = null;
                    }
                    _policyId = value;
                }
            }
        }
        private long _policyId;
    
        public virtual string IncludeMask
        {
            get;
            set;
        }
    
        public virtual string ExcludeMask
        {
            get;
            set;
        }
    
        /// <summary>
        /// The created, modified and accessed dates come in nullable Start/End pairs. Each bound is
        /// stored on its own, and nothing in this class compares a Start with its End.
        /// </summary>
        public virtual System.Nullable<System.DateTime> DateCreatedStart
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> DateCreatedEnd
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> DateModifiedStart
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> DateModifiedEnd
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> DateAccessedStart
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> DateAccessedEnd
        {
            get;
            set;
        }
    
        /// <summary>
        /// Nullable size bounds, stored as given. This class does not compare the minimum with the
        /// maximum.
        /// </summary>
        public virtual System.Nullable<long> FileSizeMin
        {
            get;
            set;
        }
    
        public virtual System.Nullable<long> FileSizeMax
        {
            get;
            set;
        }
    
        public virtual System.Nullable<byte> ExcludeAttributes
        {
            get;
            set;
        }
    
        public virtual bool BackupDeviceDLMEnable
        {
            get;
            set;
        }
    
        public virtual bool BackupForceDatabaseFull
        {
            get;
            set;
        }
    
        public virtual bool BackupEnableVSS
        {
            get;
            set;
        }
    
        public virtual bool BackupACL
        {
            get;
            set;
        }
    
        public virtual bool BackupVerify
        {
            get;
            set;
        }
    
        public virtual bool BackupEncryptFiles
        {
            get;
            set;
        }
    
        public virtual bool BackupCompressFiles
        {
            get;
            set;
        }
    
        public virtual bool BackupEjectMedia
        {
            get;
            set;
        }
    
        public virtual byte BackupWriteMode
        {
            get;
            set;
        }
    
        public virtual bool BackupEmptyFolders
        {
            get;
            set;
        }
    
        public virtual byte BackupType
        {
            get;
            set;
        }
    
        public virtual int ChunkSize
        {
            get;
            set;
        }
    
        public virtual byte LogWriteOption
        {
            get;
            set;
        }
    
        public virtual byte LogNotifyOption
        {
            get;
            set;
        }
    
        public virtual bool PrintLog
        {
            get;
            set;
        }
    
        public virtual bool EmailLog
        {
            get;
            set;
        }
    
        public virtual bool EmailLogAttachment
        {
            get;
            set;
        }
    
        public virtual string EmailSendTo
        {
            get;
            set;
        }
    
        public virtual string EmailSendCc
        {
            get;
            set;
        }
    
        public virtual string EmailSendName
        {
            get;
            set;
        }
    
        public virtual string EmailSendFrom
        {
            get;
            set;
        }
    
        public virtual string EmailSMTPHost
        {
            get;
            set;
        }
    
        /// <summary>
        /// Port, the authentication flag, the SSL flag, retries and timeout are nullable, so an
        /// unset value stays null instead of becoming zero or false.
        /// </summary>
        public virtual System.Nullable<int> EmailSMTPPort
        {
            get;
            set;
        }
    
        public virtual System.Nullable<bool> EmailSMTPAuthenticate
        {
            get;
            set;
        }
    
        public virtual string EmailSMTPUserName
        {
            get;
            set;
        }
    
        public virtual string EmailSMTPPassword
        {
            get;
            set;
        }
    
        public virtual System.Nullable<bool> EmailUseSsl
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> EmailRetries
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> EmailTimeout
        {
            get;
            set;
        }
    
        public virtual string SecretKey
        {
            get;
            set;
        }
    
        /// <summary>
        /// RunAsLoggedIn is a separate flag from the RunAsDomain, RunAsUser and RunAsPassword
        /// strings. This class does not clear or require those strings based on the flag.
        /// </summary>
        public virtual bool RunAsLoggedIn
        {
            get;
            set;
        }
    
        public virtual string RunAsDomain
        {
            get;
            set;
        }
    
        public virtual string RunAsUser
        {
            get;
            set;
        }
    
        public virtual string RunAsPassword
        {
            get;
            set;
        }
    
        public virtual string RunBefore
        {
            get;
            set;
        }
    
        public virtual string RunAfter
        {
            get;
            set;
        }
    
        public virtual string NetworkCredentialsDomain
        {
            get;
            set;
        }
    
        public virtual string NetworkCredentialsUser
        {
            get;
            set;
        }
    
        public virtual string NetworkCredentialsPassword
        {
            get;
            set;
        }
    
        public virtual bool VirusEnabled
        {
            get;
            set;
        }
    
        public virtual byte VirusAction
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> DRImageType
        {
            get;
            set;
        }
    
        public virtual string DRBaseImageFilePath
        {
            get;
            set;
        }
    
        public virtual System.Nullable<byte> EncryptionType
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The backing field is assigned before Fixuppolicy runs. When that fixup sets
        /// policy.policy_settings = this, the policy's own fixup sets this property back, and the
        /// ReferenceEquals check ends the exchange.
        /// </summary>
        public virtual policy policy
        {
            get
            {
                return _policy;
            }
            set
            {
                if (!ReferenceEquals(_policy, value))
                {
                    var previousValue = _policy;
                    _policy = value;
                    Fixuppolicy(previousValue);
                }
            }
        }
        private policy _policy;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Example: settings S is linked to policy A and is then assigned to B. A.policy_settings
        /// is cleared because it still points to S, B.policy_settings becomes S, and S.PolicyId
        /// takes B's id. If A had meanwhile been given other settings, the guard leaves A
        /// untouched.
        /// </summary>
        private void Fixuppolicy(policy previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.policy_settings, this))
            {
                previousValue.policy_settings = null;
            }
    
            if (this.policy != null)
            {
                this.policy.policy_settings = this;
                if (PolicyId != this.policy.PolicyId)
                {
                    PolicyId = this.policy.PolicyId;
                }
            }
        }

        #endregion
    }
}
