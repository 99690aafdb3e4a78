namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_policies
    {
        private long _agentId;

        private long _policyId;

        private agents _agents;

        private policy _policy;

        private agent_policy_device _agent_policy_device;

        private agent_policy_schedule _agent_policy_schedule;

        private ICollection<agent_policy_selections> _agent_policy_selections;

        private agent_policy_settings _agent_policy_settings;

        private custom_selection _custom_selection;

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
                    if (this.policy != null && this.policy.PolicyId != value)
                    {
                        this.policy = null;
                    }
                    _policyId = value;
                }
            }
        }

        public virtual System.DateTime CreationDate { get; set; }

        public virtual System.DateTime LastModified { get; set; }

    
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
    
        public virtual agent_policy_device agent_policy_device
        {
            get
            {
                return _agent_policy_device;
            }
            set
            {
                if (!ReferenceEquals(_agent_policy_device, value))
                {
                    var previousValue = _agent_policy_device;
                    _agent_policy_device = value;
                    Fixupagent_policy_device(previousValue);
                }
            }
        }
    
        public virtual agent_policy_schedule agent_policy_schedule
        {
            get
            {
                return _agent_policy_schedule;
            }
            set
            {
                if (!ReferenceEquals(_agent_policy_schedule, value))
                {
                    var previousValue = _agent_policy_schedule;
                    _agent_policy_schedule = value;
                    Fixupagent_policy_schedule(previousValue);
                }
            }
        }
    
        public virtual ICollection<agent_policy_selections> agent_policy_selections
        {
            get
            {
                if (_agent_policy_selections == null)
                {
                    var newCollection = new FixupCollection<agent_policy_selections>();
                    newCollection.CollectionChanged += Fixupagent_policy_selections;
                    _agent_policy_selections = newCollection;
                }
                return _agent_policy_selections;
            }
            set
            {
                if (!ReferenceEquals(_agent_policy_selections, value))
                {
                    var previousValue = _agent_policy_selections as FixupCollection<agent_policy_selections>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_policy_selections;
                    }
                    _agent_policy_selections = value;
                    var newValue = value as FixupCollection<agent_policy_selections>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_policy_selections;
                    }
                }
            }
        }
    
        public virtual agent_policy_settings agent_policy_settings
        {
            get
            {
                return _agent_policy_settings;
            }
            set
            {
                if (!ReferenceEquals(_agent_policy_settings, value))
                {
                    var previousValue = _agent_policy_settings;
                    _agent_policy_settings = value;
                    Fixupagent_policy_settings(previousValue);
                }
            }
        }
    
        public virtual custom_selection custom_selection
        {
            get
            {
                return _custom_selection;
            }
            set
            {
                if (!ReferenceEquals(_custom_selection, value))
                {
                    var previousValue = _custom_selection;
                    _custom_selection = value;
                    Fixupcustom_selection(previousValue);
                }
            }
        }

        private void Fixupagents(agents previousValue)
        {
            if (previousValue != null && previousValue.agent_policies.Contains(this))
            {
                previousValue.agent_policies.Remove(this);
            }
    
            if (this.agents != null)
            {
                if (!this.agents.agent_policies.Contains(this))
                {
                    this.agents.agent_policies.Add(this);
                }
                if (AgentId != this.agents.AgentId)
                {
                    AgentId = this.agents.AgentId;
                }
            }
        }

        private void Fixuppolicy(policy previousValue)
        {
            if (previousValue != null && previousValue.agent_policies.Contains(this))
            {
                previousValue.agent_policies.Remove(this);
            }
    
            if (this.policy != null)
            {
                if (!this.policy.agent_policies.Contains(this))
                {
                    this.policy.agent_policies.Add(this);
                }
                if (PolicyId != this.policy.PolicyId)
                {
                    PolicyId = this.policy.PolicyId;
                }
            }
        }

        private void Fixupagent_policy_device(agent_policy_device previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.agent_policies, this))
            {
                previousValue.agent_policies = null;
            }
    
            if (this.agent_policy_device != null)
            {
                this.agent_policy_device.agent_policies = this;
            }
        }

        private void Fixupagent_policy_schedule(agent_policy_schedule previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.agent_policies, this))
            {
                previousValue.agent_policies = null;
            }
    
            if (this.agent_policy_schedule != null)
            {
                this.agent_policy_schedule.agent_policies = this;
            }
        }

        private void Fixupagent_policy_settings(agent_policy_settings previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.agent_policies, this))
            {
                previousValue.agent_policies = null;
            }
    
            if (this.agent_policy_settings != null)
            {
                this.agent_policy_settings.agent_policies = this;
            }
        }

        private void Fixupcustom_selection(custom_selection previousValue)
        {
            if (previousValue != null && previousValue.agent_policies.Contains(this))
            {
                previousValue.agent_policies.Remove(this);
            }
    
            if (this.custom_selection != null && !this.custom_selection.agent_policies.Contains(this))
            {
                this.custom_selection.agent_policies.Add(this);
            }
        }

        private void Fixupagent_policy_selections(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_policy_selections item in e.NewItems)
                {
                    item.agent_policies = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_policy_selections item in e.OldItems)
                {
                    if (ReferenceEquals(item.agent_policies, this))
                    {
                        item.agent_policies = null;
                    }
                }
            }
        }
    }
}
