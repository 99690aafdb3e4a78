namespace ManagementServer.DataEntities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for agent_policy_settings in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_policy_settings
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property AgentId in the schema.
        /// </summary>
        public virtual long AgentId
        {
            get
            {
                return _agentId;
            }
            set
            {
                if (_agentId != value)
                {
                    if (this.agent_policies != null && this.agent_policies.AgentId != value)
                    {
                        this.agent_policies = null;
                    }
                    _agentId = value;
                }
            }
        }
        private long _agentId;
    
        /// <summary>
        /// There are no comments for Property PolicyId in the schema.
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
                    if (this.agent_policies != null && this.agent_policies.PolicyId != value)
                    {
                        this.agent_policies = null;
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
    
        public virtual Nullable<System.DateTime> DateCreatedStart
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateCreatedEnd
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateModifiedStart
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateModifiedEnd
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateAccessedStart
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateAccessedEnd
        {
            get;
            set;
        }
    
        public virtual Nullable<long> FileSizeMin
        {
            get;
            set;
        }
    
        public virtual Nullable<long> FileSizeMax
        {
            get;
            set;
        }
    
        public virtual Nullable<byte> ExcludeAttributes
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
    
        public virtual Nullable<int> EmailSMTPPort
        {
            get;
            set;
        }
    
        public virtual Nullable<bool> EmailSMTPAuthenticate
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
    
        public virtual Nullable<bool> EmailUseSsl
        {
            get;
            set;
        }
    
        public virtual Nullable<int> EmailRetries
        {
            get;
            set;
        }
    
        public virtual Nullable<int> EmailTimeout
        {
            get;
            set;
        }
    
        public virtual string SecretKey
        {
            get;
            set;
        }
    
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
    
        public virtual Nullable<int> DRImageType
        {
            get;
            set;
        }
    
        public virtual string DRBaseImageFilePath
        {
            get;
            set;
        }
    
        public virtual Nullable<byte> EncryptionType
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for agent_policies in the schema.
        /// </summary>
        public virtual agent_policies agent_policies
        {
            get
            {
                return _agent_policies;
            }
            set
            {
                if (!ReferenceEquals(_agent_policies, value))
                {
                    var previousValue = _agent_policies;
                    _agent_policies = value;
                    Fixupagent_policies(previousValue);
                }
            }
        }
        private agent_policies _agent_policies;

        #endregion
        #region Association Fixup
    
        private void Fixupagent_policies(agent_policies previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.agent_policy_settings, this))
            {
                previousValue.agent_policy_settings = null;
            }
    
            if (agent_policies != null)
            {
                agent_policies.agent_policy_settings = this;
                if (AgentId != agent_policies.AgentId)
                {
                    AgentId = agent_policies.AgentId;
                }
                if (PolicyId != agent_policies.PolicyId)
                {
                    PolicyId = agent_policies.PolicyId;
                }
            }
        }

        #endregion
    }
}
