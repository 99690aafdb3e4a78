namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for agent_system_devices in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_system_devices
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property AgentSystemDeviceId in the schema.
        /// </summary>
        public virtual long AgentSystemDeviceId
        {
            get;
            set;
        }
    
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
                    if (this.agents != null && this.agents.AgentId != value)
                    {
                        this.agents = null;
                    }
                    _agentId = value;
                }
            }
        }
        private long _agentId;
    
        public virtual string Name
        {
            get;
            set;
        }
    
        public virtual string DeviceStatus
        {
            get;
            set;
        }
    
        public virtual string DeviceStatusType
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DeviceStatusUpdated
        {
            get;
            set;
        }
    
        public virtual System.DateTime Created
        {
            get;
            set;
        }
    
        public virtual System.DateTime LastModified
        {
            get;
            set;
        }
    
        public virtual Nullable<long> Size
        {
            get;
            set;
        }
    
        public virtual Nullable<long> FreeSpace
        {
            get;
            set;
        }
    
        public virtual string FileSystem
        {
            get;
            set;
        }
    
        public virtual string Type
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for agents in the schema.
        /// </summary>
        public virtual agents agents
        {
            get
            {
                return _agents;
            }
            set
            {
                if (!ReferenceEquals(_agents, value))
                {
                    var previousValue = _agents;
                    _agents = value;
                    Fixupagents(previousValue);
                }
            }
        }
        private agents _agents;

        #endregion
        #region Association Fixup
    
        private void Fixupagents(agents previousValue)
        {
            if (previousValue != null && previousValue.agent_system_devices.Contains(this))
            {
                previousValue.agent_system_devices.Remove(this);
            }
    
            if (agents != null)
            {
                if (!agents.agent_system_devices.Contains(this))
                {
                    agents.agent_system_devices.Add(this);
                }
                if (AgentId != agents.AgentId)
                {
                    AgentId = agents.AgentId;
                }
            }
        }

        #endregion
    }
}
