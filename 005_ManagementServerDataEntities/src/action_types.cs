/*
 * Holds a named action type and the actions that use it. The actions collection is a
 * FixupCollection whose change handler makes every added action point back at this type and
 * unhooks removed actions that still point here. The other half of the link is the action_types
 * setter on actions, which adds and removes the action in this collection.
 */
namespace ManagementServer.DataEntities
{
    using System.Collections.Generic;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class action_types
    {
        #region Primitive Properties
    
        /// <summary>
        /// Own key; actions copy it into their ActionTypeId when this type is assigned to them.
        /// </summary>
        public virtual long ActionTypeId
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        private ICollection<actions> _actions;
        public virtual ICollection<actions> actions
        {
            get
            {
                // The first read creates the collection and hooks the handler, so the getter never
                // returns null, even after null has been assigned.
                if (_actions == null)
                {
                    var newCollection = new FixupCollection<actions>();
                    newCollection.CollectionChanged += Fixupactions;
                    _actions = newCollection;
                }
                return _actions;
            }
            set
            {
                // Only a FixupCollection is hooked; any other ICollection is stored without a
                // handler, so adding to it does not set item.action_types, and items already
                // inside are not pointed back here.
                if (!ReferenceEquals(_actions, value))
                {
                    var previousValue = _actions as FixupCollection<actions>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupactions;
                    }
                    _actions = value;
                    var newValue = value as FixupCollection<actions>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupactions;
                    }
                }
            }
        }

        #endregion
        #region Association Fixup
    
        private void Fixupactions(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    // Assigning the type on the action runs its Fixupaction_types, whose Contains
                    // check skips a second Add when the action is already listed, and which copies
                    // ActionTypeId.
                    item.action_types = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    // Only actions still pointing here are cleared, so an action that was moved to
                    // another type first keeps its new type.
                    if (ReferenceEquals(item.action_types, this))
                    {
                        item.action_types = null;
                    }
                }
            }
        }
        #endregion Association Fixup
    }
}
