namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class agent_notes
    {
        private long _agentId;

        private agents _agents;

        public virtual long NoteId { get; set; }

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

        public virtual string UserName { get; set; }

        public virtual System.DateTime CreationDate { get; set; }

        public virtual string Note { get; set; }

    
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
            if (previousValue != null && previousValue.agent_notes.Contains(this))
            {
                previousValue.agent_notes.Remove(this);
            }
    
            if (this.agents != null)
            {
                if (!this.agents.agent_notes.Contains(this))
                {
                    this.agents.agent_notes.Add(this);
                }
                if (AgentId != this.agents.AgentId)
                {
                    AgentId = this.agents.AgentId;
                }
            }
        }
    }
}
