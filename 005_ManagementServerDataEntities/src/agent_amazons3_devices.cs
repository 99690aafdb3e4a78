namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_amazons3_devices
    {
        private long _agentId;

        private agents _agents;

        public virtual long AgentAmazonS3DeviceId { get; set; }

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

        public virtual string Name { get; set; }

        public virtual string DeviceStatus { get; set; }

        public virtual string DeviceStatusType { get; set; }

        public virtual Nullable<System.DateTime> DeviceStatusUpdated { get; set; }

        public virtual System.DateTime Created { get; set; }

        public virtual System.DateTime LastModified { get; set; }

        public virtual Nullable<long> Size { get; set; }

        public virtual Nullable<long> FreeSpace { get; set; }

        public virtual string FileSystem { get; set; }

    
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

        private void Fixupagents(agents previousValue)
        {
            if (previousValue != null && previousValue.agent_amazons3_devices.Contains(this))
            {
                previousValue.agent_amazons3_devices.Remove(this);
            }
    
            if (this.agents != null)
            {
                if (!this.agents.agent_amazons3_devices.Contains(this))
                {
                    this.agents.agent_amazons3_devices.Add(this);
                }
                if (AgentId != this.agents.AgentId)
                {
                    AgentId = this.agents.AgentId;
                }
            }
        }
    }
}
