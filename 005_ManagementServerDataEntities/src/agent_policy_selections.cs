namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_policy_selections
    {
        private long _agentId;

        private long _policyId;

        private agent_policies _agent_policies;

        public virtual long AgentPolicySelectionId { get; set; }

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

        public virtual string SelectionType { get; set; }

        public virtual string Path { get; set; }

    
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
            if (previousValue != null && previousValue.agent_policy_selections.Contains(this))
            {
                previousValue.agent_policy_selections.Remove(this);
            }
    
            if (this.agent_policies != null)
            {
                if (!this.agent_policies.agent_policy_selections.Contains(this))
                {
                    this.agent_policies.agent_policy_selections.Add(this);
                }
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
