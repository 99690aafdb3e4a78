namespace ManagementServer.DataEntities
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for days_of_the_week in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class days_of_the_week
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property DayOfTheWeekId in the schema.
        /// </summary>
        public virtual long DayOfTheWeekId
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
    
        /// <summary>
        /// There are no comments for actions in the schema.
        /// </summary>
        public virtual ICollection<actions> actions
        {
            get
            {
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
        private ICollection<actions> _actions;

        #endregion
        #region Association Fixup
    
        private void Fixupactions(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    item.days_of_the_week = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    if (ReferenceEquals(item.days_of_the_week, this))
                    {
                        item.days_of_the_week = null;
                    }
                }
            }
        }

        #endregion
    }
}
