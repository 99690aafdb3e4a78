/*
 * Links one action to one agent, keeping the numeric keys ActionId and AgentId consistent with the
 * loaded actions and agents objects and with each parent's action_agents collection. Assigning a
 * navigation reference runs its Fixup method, which moves this row from the old parent's
 * collection to the new one and copies the parent's key. Assigning a key that disagrees with the
 * loaded parent drops that reference. The two sides are handled separately, so either may be set
 * first.
 */
namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class action_agents
    {
        #region Primitive Properties
    
        /// <summary>
        /// Own key of the row; a plain auto-property with no fixup attached.
        /// </summary>
        public virtual long ActionAgentId
        {
            get;
            set;
        }
    
        private long _actionId;
        public virtual long ActionId
        {
            get { return _actionId; }
            set
            {
                // An unchanged value does nothing, so the write-back from Fixupactions stops here
                // instead of looping.
                if (_actionId != value)
                {
                    // A key that no longer matches the loaded parent clears the reference, which
                    // takes this row out of that parent's collection. For example, with
                    // actions.ActionId at 5 and value 9, actions becomes null and then _actionId
                    // is 9.
                    if (this.actions != null && this.actions.ActionId != value)
                    {
                        this.actions = null;
                    }
                    _actionId = value;
                }
            }
        }
    
        private long _agentId;
        public virtual long AgentId
        {
            get { return _agentId; }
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

        #endregion
        #region Navigation Properties
    
        private actions _actions;
        public virtual actions actions
        {
            get
            {
                return _actions;
            }
            set
            {
                // Reassigning the same instance is a no-op, which ends the cycle when the parent's
                // collection handler sets this property back to that parent.
                if (!ReferenceEquals(_actions, value))
                {
                    var previousValue = _actions;
                    _actions = value;
                    Fixupactions(previousValue);
                }
            }
        }
    
        private agents _agents;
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

        #endregion
        #region Association Fixup
    
        private void Fixupactions(actions previousValue)
        {
            // The Contains checks before Remove and Add keep the row listed at most once and stop
            // re-entry from the parents' collection handlers.
            if (previousValue != null && previousValue.action_agents.Contains(this))
            {
                previousValue.action_agents.Remove(this);
            }
    
            // Clearing the reference removes the row from the old list but leaves ActionId as it
            // was, because the key is not nullable and there is no else branch.
            if (actions != null)
            {
                if (!actions.action_agents.Contains(this))
                {
                    actions.action_agents.Add(this);
                }
                // The key is copied through the setter after the Add; because it now matches, the
                // setter keeps the reference.
                if (ActionId != actions.ActionId)
                {
                    ActionId = actions.ActionId;
                }
            }
        }
    
        private void Fixupagents(agents previousValue)
        {
            if (previousValue != null && previousValue.action_agents.Contains(this))
            {
                previousValue.action_agents.Remove(this);
            }
    
            if (agents != null)
            {
                if (!agents.action_agents.Contains(this))
                {
                    agents.action_agents.Add(this);
                }
                // Mirrors the action side: assigning an agents object whose AgentId is 3 sets
                // AgentId to 3.
                if (AgentId != agents.AgentId)
                {
                    AgentId = agents.AgentId;
                }
            }
        }
        #endregion Association Fixup
    }
}
