namespace ManagementServer.DataEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_policy_device
    {
        private long _agentId;

        private long _policyId;

        private agent_policies _agent_policies;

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

        public virtual string DevicePath { get; set; }

        public virtual string MediaName { get; set; }

        public virtual string SessionName { get; set; }

    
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

        private void Fixupagent_policies(agent_policies previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.agent_policy_device, this))
            {
                previousValue.agent_policy_device = null;
            }
    
            if (this.agent_policies != null)
            {
                this.agent_policies.agent_policy_device = this;
                if (AgentId != this.agent_policies.AgentId)
                {
                    AgentId = this.agent_policies.AgentId;
                }
                if (PolicyId != this.agent_policies.PolicyId)
                {
                    PolicyId = this.agent_policies.PolicyId;
                }
            }
        }
    }
}
