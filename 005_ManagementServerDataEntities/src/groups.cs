namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using ManagementServer.DataEntities.Localization;

    
    [HasSelfValidation]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class groups
    {

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            if (string.IsNullOrWhiteSpace(GroupName))
            {
                results.AddResult(new ValidationResult(LocalizedText.GroupNameRequired, typeof(agents), "GroupName", "GroupNameRequired", null));
            }
            else if (GroupName.Length <= 0 || GroupName.Length > 20)
            {
                results.AddResult(new ValidationResult(LocalizedText.GroupNameLength, typeof(agents), "GroupName", "GroupNameLength", null));
            }

            if (!string.IsNullOrWhiteSpace(Description) && Description.Length > 50)
            {
                results.AddResult(new ValidationResult(LocalizedText.GroupDescriptionLength, typeof(agents), "Description", "GroupDescriptionLength", null));
            }
        }

        private ICollection<action_groups> _action_groups;
        private ICollection<agents> _agents;
        private ICollection<dashboard_configuration_groups> _dashboard_configuration_groups;
        private ICollection<group_notes> _group_notes;
        private ICollection<group_policies> _group_policies;
        private ICollection<users> _users;

        public virtual long GroupId { get; set; }

        public virtual string GroupName { get; set; }

        public virtual string Description { get; set; }

        public virtual long ParentGroupId { get; set; }

    
        public virtual ICollection<action_groups> action_groups
        {
            get
            {
                if (_action_groups == null)
                {
                    var newCollection = new FixupCollection<action_groups>();
                    newCollection.CollectionChanged += Fixupaction_groups;
                    _action_groups = newCollection;
                }
                return _action_groups;
            }
            set
            {
                if (!ReferenceEquals(_action_groups, value))
                {
                    var previousValue = _action_groups as FixupCollection<action_groups>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupaction_groups;
                    }
                    _action_groups = value;
                    var newValue = value as FixupCollection<action_groups>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupaction_groups;
                    }
                }
            }
        }
    
        public virtual ICollection<agents> agents
        {
            get
            {
                if (_agents == null)
                {
                    var newCollection = new FixupCollection<agents>();
                    newCollection.CollectionChanged += Fixupagents;
                    _agents = newCollection;
                }
                return _agents;
            }
            set
            {
                if (!ReferenceEquals(_agents, value))
                {
                    var previousValue = _agents as FixupCollection<agents>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagents;
                    }
                    _agents = value;
                    var newValue = value as FixupCollection<agents>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagents;
                    }
                }
            }
        }
    
        public virtual ICollection<dashboard_configuration_groups> dashboard_configuration_groups
        {
            get
            {
                if (_dashboard_configuration_groups == null)
                {
                    var newCollection = new FixupCollection<dashboard_configuration_groups>();
                    newCollection.CollectionChanged += Fixupdashboard_configuration_groups;
                    _dashboard_configuration_groups = newCollection;
                }
                return _dashboard_configuration_groups;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configuration_groups, value))
                {
                    var previousValue = _dashboard_configuration_groups as FixupCollection<dashboard_configuration_groups>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupdashboard_configuration_groups;
                    }
                    _dashboard_configuration_groups = value;
                    var newValue = value as FixupCollection<dashboard_configuration_groups>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupdashboard_configuration_groups;
                    }
                }
            }
        }
    
        public virtual ICollection<group_notes> group_notes
        {
            get
            {
                if (_group_notes == null)
                {
                    var newCollection = new FixupCollection<group_notes>();
                    newCollection.CollectionChanged += Fixupgroup_notes;
                    _group_notes = newCollection;
                }
                return _group_notes;
            }
            set
            {
                if (!ReferenceEquals(_group_notes, value))
                {
                    var previousValue = _group_notes as FixupCollection<group_notes>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgroup_notes;
                    }
                    _group_notes = value;
                    var newValue = value as FixupCollection<group_notes>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgroup_notes;
                    }
                }
            }
        }
    
        public virtual ICollection<group_policies> group_policies
        {
            get
            {
                if (_group_policies == null)
                {
                    var newCollection = new FixupCollection<group_policies>();
                    newCollection.CollectionChanged += Fixupgroup_policies;
                    _group_policies = newCollection;
                }
                return _group_policies;
            }
            set
            {
                if (!ReferenceEquals(_group_policies, value))
                {
                    var previousValue = _group_policies as FixupCollection<group_policies>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgroup_policies;
                    }
                    _group_policies = value;
                    var newValue = value as FixupCollection<group_policies>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgroup_policies;
                    }
                }
            }
        }
    
        public virtual ICollection<users> users
        {
            get
            {
                if (_users == null)
                {
                    var newCollection = new FixupCollection<users>();
                    newCollection.CollectionChanged += Fixupusers;
                    _users = newCollection;
                }
                return _users;
            }
            set
            {
                if (!ReferenceEquals(_users, value))
                {
                    var previousValue = _users as FixupCollection<users>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupusers;
                    }
                    _users = value;
                    var newValue = value as FixupCollection<users>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupusers;
                    }
                }
            }
        }

        private void Fixupaction_groups(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_groups item in e.NewItems)
                {
                    item.groups = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (action_groups item in e.OldItems)
                {
                    if (ReferenceEquals(item.groups, this))
                    {
                        item.groups = null;
                    }
                }
            }
        }

        private void Fixupagents(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agents item in e.NewItems)
                {
                    item.groups = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agents item in e.OldItems)
                {
                    if (ReferenceEquals(item.groups, this))
                    {
                        item.groups = null;
                    }
                }
            }
        }

        private void Fixupdashboard_configuration_groups(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (dashboard_configuration_groups item in e.NewItems)
                {
                    item.groups = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (dashboard_configuration_groups item in e.OldItems)
                {
                    if (ReferenceEquals(item.groups, this))
                    {
                        item.groups = null;
                    }
                }
            }
        }

        private void Fixupgroup_notes(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (group_notes item in e.NewItems)
                {
                    item.groups = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (group_notes item in e.OldItems)
                {
                    if (ReferenceEquals(item.groups, this))
                    {
                        item.groups = null;
                    }
                }
            }
        }

        private void Fixupgroup_policies(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (group_policies item in e.NewItems)
                {
                    item.groups = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (group_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.groups, this))
                    {
                        item.groups = null;
                    }
                }
            }
        }

        private void Fixupusers(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (users item in e.NewItems)
                {
                    if (!item.groups.Contains(this))
                    {
                        item.groups.Add(this);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (users item in e.OldItems)
                {
                    if (item.groups.Contains(this))
                    {
                        item.groups.Remove(this);
                    }
                }
            }
        }
    }
}
