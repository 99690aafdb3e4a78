/*
 * Links one action to one group, keeping ActionId and GroupId in step with the loaded actions and
 * groups objects and with their action_groups collections. Setting a navigation reference calls a
 * Fixup method that takes this row out of the previous parent's list, adds it to the new parent's
 * list, and copies that parent's id into the key. Setting a key that conflicts with the loaded
 * object detaches the object first. Because the two links are independent, keys and references can
 * be assigned in any order.
 */
namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class action_groups
    {
        #region Primitive Properties
    
        /// <summary>
        /// Own key of the row; no association logic depends on it.
        /// </summary>
        public virtual long ActionGroupId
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
                // Skipping equal values ends the recursion when a Fixup method writes back a key
                // that already matches.
                if (_actionId != value)
                {
                    // For example, if the loaded action has ActionId 2 and 6 is assigned, actions
                    // is set to null, which removes this row from its action_groups, and the field
                    // then holds 6.
                    if (this.actions != null && this.actions.ActionId != value)
                    {
                        this.actions = null;
                    }
                    _actionId = value;
                }
            }
        }
    
        private long _groupId;
        public virtual long GroupId
        {
            get { return _groupId; }
            set
            {
                if (_groupId != value)
                {
                    if (this.groups != null && this.groups.GroupId != value)
                    {
                        this.groups = null;
                    }
                    _groupId = value;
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
                // Identity comparison, not equality: only a different instance triggers
                // Fixupactions, so the handler in actions setting this back to itself does
                // nothing.
                if (!ReferenceEquals(_actions, value))
                {
                    var previousValue = _actions;
                    _actions = value;
                    Fixupactions(previousValue);
                }
            }
        }
    
        private groups _groups;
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

        #endregion
        #region Association Fixup
    
        private void Fixupactions(actions previousValue)
        {
            // The row leaves the previous action's list only if it is actually there, which keeps
            // Remove from raising a needless change event.
            if (previousValue != null && previousValue.action_groups.Contains(this))
            {
                previousValue.action_groups.Remove(this);
            }
    
            // A null new action ends the method here, so ActionId keeps its last value.
            if (actions != null)
            {
                if (!actions.action_groups.Contains(this))
                {
                    actions.action_groups.Add(this);
                }
                // Copying the id after the Add means the ActionId setter sees a match and does not
                // clear the reference again.
                if (ActionId != actions.ActionId)
                {
                    ActionId = actions.ActionId;
                }
            }
        }
    
        private void Fixupgroups(groups previousValue)
        {
            if (previousValue != null && previousValue.action_groups.Contains(this))
            {
                previousValue.action_groups.Remove(this);
            }
    
            // Same steps for the group side: a group whose GroupId is 11 gets this row in its
            // action_groups list, and GroupId becomes 11.
            if (groups != null)
            {
                if (!groups.action_groups.Contains(this))
                {
                    groups.action_groups.Add(this);
                }
                if (GroupId != groups.GroupId)
                {
                    GroupId = groups.GroupId;
                }
            }
        }
        #endregion Association Fixup
    }
}
