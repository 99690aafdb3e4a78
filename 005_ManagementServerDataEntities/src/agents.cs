namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data.EntityClient;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using ManagementServer.Helpers.EntityValidation.ExtendedClasses;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using ManagementServer.DataEntities.Localization;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [HasSelfValidation]
    [GeneratedCode("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agents
    {
        private long _groupId;
    
        #region Primitive Properties
    
        public virtual long AgentId
        {
            get;
            set;
        }
    
        public virtual Guid AgentGuid
        {
            get;
            set;
        }
    
        public virtual string MachineName
        {
            get;
            set;
        }
    
        public virtual string FriendlyName
        {
            get;
            set;
        }
    
        public virtual long GroupId
        {
            get { return _groupId; }
            set
            {
                if (_groupId != value)
                {
                    if (groups != null && groups.GroupId != value)
                    {
                        groups = null;
                    }
                    _groupId = value;
                }
            }
        }
        private global::System.Collections.Generic.ICollection<action_agents> _action_agents;
        private global::System.Collections.Generic.ICollection<agent_amazons3_devices> _agent_amazons3_devices;
        private global::System.Collections.Generic.ICollection<agent_ftp_devices> _agent_ftp_devices;
        private global::System.Collections.Generic.ICollection<agent_network_devices> _agent_network_devices;
        private global::System.Collections.Generic.ICollection<agent_notes> _agent_notes;
        private global::System.Collections.Generic.ICollection<agent_policies> _agent_policies;
        private global::System.Collections.Generic.ICollection<agent_system_devices> _agent_system_devices;
        private global::System.Collections.Generic.ICollection<agent_xsp_devices> _agent_xsp_devices;
        private groups _groups;
        private global::System.Collections.Generic.ICollection<job_history> _job_history;
    
        public virtual global::System.DateTime CreationDate
        {
            get;
            set;
        }
    
        public virtual global::System.DateTime LastActivityDate
        {
            get;
            set;
        }
    
        public virtual Nullable<global::System.DateTime> LastModified
        {
            get;
            set;
        }
    
        public virtual Nullable<global::System.DateTime> LastReportedJobHistoryDate
        {
            get;
            set;
        }
    
        public virtual Nullable<global::System.DateTime> LastReportedBackupJobDate
        {
            get;
            set;
        }
    
        public virtual Nullable<byte> LastReportedBackupJobStatus
        {
            get;
            set;
        }
    
        public virtual string IPAddress
        {
            get;
            set;
        }
    
        public virtual Nullable<int> OSPlatformId
        {
            get;
            set;
        }
    
        public virtual string OSName
        {
            get;
            set;
        }
    
        public virtual string OSEdition
        {
            get;
            set;
        }
    
        public virtual string OSServicePack
        {
            get;
            set;
        }
    
        public virtual Nullable<int> OSArchitecture
        {
            get;
            set;
        }
    
        public virtual string OSVersion
        {
            get;
            set;
        }
    
        public virtual string BackupClientType
        {
            get;
            set;
        }
    
        public virtual string BackupClientVersionNumber
        {
            get;
            set;
        }
    
        public virtual string BackupClientLicenseType
        {
            get;
            set;
        }
    
        public virtual string BackupClientLicense
        {
            get;
            set;
        }
    
        public virtual Nullable<int> BackupClientOemId
        {
            get;
            set;
        }
    
        public virtual string BackupClientXSPAccount
        {
            get;
            set;
        }
    
        public virtual bool DeviceSettingsAreReadOnly
        {
            get;
            set;
        }

        #endregion

        #region Navigation Properties
    
        public virtual global::System.Collections.Generic.ICollection<action_agents> action_agents
        {
            get
            {
                if (_action_agents == null)
                {
                    var newCollection = new FixupCollection<action_agents>();
                    newCollection.CollectionChanged += Fixupaction_agents;
                    _action_agents = newCollection;
                }
                return _action_agents;
            }
            set
            {
                if (!ReferenceEquals(_action_agents, value))
                {
                    var previousValue = _action_agents as FixupCollection<action_agents>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupaction_agents;
                    }
                    _action_agents = value;
                    var newValue = value as FixupCollection<action_agents>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupaction_agents;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_amazons3_devices> agent_amazons3_devices
        {
            get
            {
                if (_agent_amazons3_devices == null)
                {
                    var newCollection = new FixupCollection<agent_amazons3_devices>();
                    newCollection.CollectionChanged += Fixupagent_amazons3_devices;
                    _agent_amazons3_devices = newCollection;
                }
                return _agent_amazons3_devices;
            }
            set
            {
                if (!ReferenceEquals(_agent_amazons3_devices, value))
                {
                    var previousValue = _agent_amazons3_devices as FixupCollection<agent_amazons3_devices>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_amazons3_devices;
                    }
                    _agent_amazons3_devices = value;
                    var newValue = value as FixupCollection<agent_amazons3_devices>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_amazons3_devices;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_ftp_devices> agent_ftp_devices
        {
            get
            {
                if (_agent_ftp_devices == null)
                {
                    var newCollection = new FixupCollection<agent_ftp_devices>();
                    newCollection.CollectionChanged += Fixupagent_ftp_devices;
                    _agent_ftp_devices = newCollection;
                }
                return _agent_ftp_devices;
            }
            set
            {
                if (!ReferenceEquals(_agent_ftp_devices, value))
                {
                    var previousValue = _agent_ftp_devices as FixupCollection<agent_ftp_devices>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_ftp_devices;
                    }
                    _agent_ftp_devices = value;
                    var newValue = value as FixupCollection<agent_ftp_devices>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_ftp_devices;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_network_devices> agent_network_devices
        {
            get
            {
                if (_agent_network_devices == null)
                {
                    var newCollection = new FixupCollection<agent_network_devices>();
                    newCollection.CollectionChanged += Fixupagent_network_devices;
                    _agent_network_devices = newCollection;
                }
                return _agent_network_devices;
            }
            set
            {
                if (!ReferenceEquals(_agent_network_devices, value))
                {
                    var previousValue = _agent_network_devices as FixupCollection<agent_network_devices>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_network_devices;
                    }
                    _agent_network_devices = value;
                    var newValue = value as FixupCollection<agent_network_devices>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_network_devices;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_notes> agent_notes
        {
            get
            {
                if (_agent_notes == null)
                {
                    var newCollection = new FixupCollection<agent_notes>();
                    newCollection.CollectionChanged += Fixupagent_notes;
                    _agent_notes = newCollection;
                }
                return _agent_notes;
            }
            set
            {
                if (!ReferenceEquals(_agent_notes, value))
                {
                    var previousValue = _agent_notes as FixupCollection<agent_notes>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_notes;
                    }
                    _agent_notes = value;
                    var newValue = value as FixupCollection<agent_notes>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_notes;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_policies> agent_policies
        {
            get
            {
                if (_agent_policies == null)
                {
                    var newCollection = new FixupCollection<agent_policies>();
                    newCollection.CollectionChanged += Fixupagent_policies;
                    _agent_policies = newCollection;
                }
                return _agent_policies;
            }
            set
            {
                if (!ReferenceEquals(_agent_policies, value))
                {
                    var previousValue = _agent_policies as FixupCollection<agent_policies>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_policies;
                    }
                    _agent_policies = value;
                    var newValue = value as FixupCollection<agent_policies>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_policies;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_system_devices> agent_system_devices
        {
            get
            {
                if (_agent_system_devices == null)
                {
                    var newCollection = new FixupCollection<agent_system_devices>();
                    newCollection.CollectionChanged += Fixupagent_system_devices;
                    _agent_system_devices = newCollection;
                }
                return _agent_system_devices;
            }
            set
            {
                if (!ReferenceEquals(_agent_system_devices, value))
                {
                    var previousValue = _agent_system_devices as FixupCollection<agent_system_devices>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_system_devices;
                    }
                    _agent_system_devices = value;
                    var newValue = value as FixupCollection<agent_system_devices>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_system_devices;
                    }
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<agent_xsp_devices> agent_xsp_devices
        {
            get
            {
                if (_agent_xsp_devices == null)
                {
                    var newCollection = new FixupCollection<agent_xsp_devices>();
                    newCollection.CollectionChanged += Fixupagent_xsp_devices;
                    _agent_xsp_devices = newCollection;
                }
                return _agent_xsp_devices;
            }
            set
            {
                if (!ReferenceEquals(_agent_xsp_devices, value))
                {
                    var previousValue = _agent_xsp_devices as FixupCollection<agent_xsp_devices>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_xsp_devices;
                    }
                    _agent_xsp_devices = value;
                    var newValue = value as FixupCollection<agent_xsp_devices>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_xsp_devices;
                    }
                }
            }
        }
        
        public virtual groups groups
        {
            get
            {
                return _groups;
            }
            set
            {
                if (!ReferenceEquals(_groups, value))
                {
                    var previousValue = _groups;
                    _groups = value;
                    Fixupgroups(previousValue);
                }
            }
        }
        
        public virtual global::System.Collections.Generic.ICollection<job_history> job_history
        {
            get
            {
                if (_job_history == null)
                {
                    var newCollection = new FixupCollection<job_history>();
                    newCollection.CollectionChanged += Fixupjob_history;
                    _job_history = newCollection;
                }
                return _job_history;
            }
            set
            {
                if (!ReferenceEquals(_job_history, value))
                {
                    var previousValue = _job_history as FixupCollection<job_history>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupjob_history;
                    }
                    _job_history = value;
                    var newValue = value as FixupCollection<job_history>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupjob_history;
                    }
                }
            }
        }

        #endregion


        #region Association Fixup
    
        private void Fixupgroups(groups previousValue)
        {
            if (previousValue != null && previousValue.agents.Contains(this))
            {
                previousValue.agents.Remove(this);
            }
    
            if (groups != null)
            {
                if (!groups.agents.Contains(this))
                {
                    groups.agents.Add(this);
                }
                if (GroupId != groups.GroupId)
                {
                    GroupId = groups.GroupId;
                }
            }
        }
    
        private void Fixupaction_agents(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_agents item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (action_agents item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_amazons3_devices(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_amazons3_devices item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_amazons3_devices item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_ftp_devices(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_ftp_devices item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_ftp_devices item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_network_devices(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_network_devices item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_network_devices item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_notes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_notes item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_notes item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_policies(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_policies item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_system_devices(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_system_devices item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_system_devices item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupagent_xsp_devices(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_xsp_devices item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_xsp_devices item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }
    
        private void Fixupjob_history(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (job_history item in e.NewItems)
                {
                    item.agents = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (job_history item in e.OldItems)
                {
                    if (ReferenceEquals(item.agents, this))
                    {
                        item.agents = null;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A value indicating if the NS service is available.
        /// </summary>
        public Boolean IsNsServiceAvailable { get; set; }
    
        #region Entity Validation

        /// <summary>
        /// Performs general validation of the type.
        /// </summary>
        [SelfValidation()]
        public void Validate(ValidationResults results)
        {
            if (string.IsNullOrWhiteSpace(MachineName))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentMachineNameRequired, typeof(agents), "MachineName", "AgentMachineNameRequired", null));
            }
            else
            {
                if ((MachineName.Length <= 0) || (MachineName.Length > 63))
                {
                    results.AddResult(new ValidationResult(LocalizedText.AgentMachineNameLength, typeof(agents), "MachineName", "AgentMachineNameLength", null));
                }
            }
    
            if (string.IsNullOrWhiteSpace(FriendlyName))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentFriendlyNameRequired, typeof(agents), "FriendlyName", "AgentFriendlyNameRequired", null));
                return;
            }
            
            if ((FriendlyName.Length <= 0) || (FriendlyName.Length > 50))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentFriendlyNameLength, typeof(agents), "FriendlyName", "AgentFriendlyNameLength", null));
            }
        }

        #endregion
    }
}
