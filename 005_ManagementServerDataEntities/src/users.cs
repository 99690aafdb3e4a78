namespace ManagementServer.DataEntities
{
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public partial class users
    {
        private long _roleId;	
        private System.Collections.Generic.ICollection<actions> _actions;		
        private System.Collections.Generic.ICollection<actions> _actions1;		
        private System.Collections.Generic.ICollection<actions> _actions2;		
        private System.Collections.Generic.ICollection<dashboard_configurations> _dashboard_configurations;		
        private System.Collections.Generic.ICollection<dashboard_configurations> _dashboard_configurations1;		
        private System.Collections.Generic.ICollection<email_settings> _email_settings;		
        private System.Collections.Generic.ICollection<general_configurations> _general_configurations;		
        private System.Collections.Generic.ICollection<general_configurations> _general_configurations1;		
        private roles _roles;
        private System.Collections.Generic.ICollection<groups> _groups;
        public virtual long UserId { get; set; }

        public virtual string UserName { get; set; }

        public virtual string UserPassword { get; set; }

        public virtual string EmailAddress { get; set; }

        public virtual string Description { get; set; }

        public virtual long RoleId 
        { 
            get
            {
                return _roleId;
            }
            set
            {
                if (_roleId != value)
                {
                    if (this.roles != null && this.roles.RoleId != value)
                    {
                        this.roles = null;
                    }
                    _roleId = value;
                }
            }
        }

        public virtual bool Enabled { get; set; }

        public virtual System.DateTime CreationDate { get; set; }

        public virtual string PasswordQuestion { get; set; }

        public virtual string PasswordAnswer { get; set; }

        public virtual bool IsApproved { get; set; }

        public virtual System.DateTime LastActivityDate { get; set; }

        public virtual Nullable<System.DateTime> LastLoginDate { get; set; }

        public virtual Nullable<System.DateTime> LastPasswordChangedDate { get; set; }

        public virtual Nullable<bool> IsOnline { get; set; }

        public virtual bool IsLockedOut { get; set; }

        public virtual Nullable<System.DateTime> LastLockedOutDate { get; set; }

        public virtual Nullable<int> FailedPasswordAttemptCount { get; set; }

        public virtual Nullable<System.DateTime> FailedPasswordAttemptWindowStart { get; set; }

        public virtual Nullable<int> FailedPasswordAnswerAttemptCount { get; set; }

        public virtual Nullable<System.DateTime> FailedPasswordAnswerAttemptWindowStart { get; set; }

        public virtual Nullable<System.DateTime> LastModified { get; set; }

        public virtual string Comment { get; set; }

        public virtual int AlertRangeDays { get; set; }

        public virtual System.Collections.Generic.ICollection<actions> actions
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
        public virtual System.Collections.Generic.ICollection<actions> actions1
        {
            get
            {
                if (_actions1 == null)
                {
                    var newCollection = new FixupCollection<actions>();
                    newCollection.CollectionChanged += Fixupactions1;
                    _actions1 = newCollection;
                }
                return _actions1;
            }
            set
            {
                if (!ReferenceEquals(_actions1, value))
                {
                    var previousValue = _actions1 as FixupCollection<actions>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupactions1;
                    }
                    _actions1 = value;
                    var newValue = value as FixupCollection<actions>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupactions1;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<actions> actions2
        {
            get
            {
                if (_actions2 == null)
                {
                    var newCollection = new FixupCollection<actions>();
                    newCollection.CollectionChanged += Fixupactions2;
                    _actions2 = newCollection;
                }
                return _actions2;
            }
            set
            {
                if (!ReferenceEquals(_actions2, value))
                {
                    var previousValue = _actions2 as FixupCollection<actions>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupactions2;
                    }
                    _actions2 = value;
                    var newValue = value as FixupCollection<actions>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupactions2;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<dashboard_configurations> dashboard_configurations
        {
            get
            {
                if (_dashboard_configurations == null)
                {
                    var newCollection = new FixupCollection<dashboard_configurations>();
                    newCollection.CollectionChanged += Fixupdashboard_configurations;
                    _dashboard_configurations = newCollection;
                }
                return _dashboard_configurations;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configurations, value))
                {
                    var previousValue = _dashboard_configurations as FixupCollection<dashboard_configurations>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupdashboard_configurations;
                    }
                    _dashboard_configurations = value;
                    var newValue = value as FixupCollection<dashboard_configurations>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupdashboard_configurations;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<dashboard_configurations> dashboard_configurations1
        {
            get
            {
                if (_dashboard_configurations1 == null)
                {
                    var newCollection = new FixupCollection<dashboard_configurations>();
                    newCollection.CollectionChanged += Fixupdashboard_configurations1;
                    _dashboard_configurations1 = newCollection;
                }
                return _dashboard_configurations1;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configurations1, value))
                {
                    var previousValue = _dashboard_configurations1 as FixupCollection<dashboard_configurations>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupdashboard_configurations1;
                    }
                    _dashboard_configurations1 = value;
                    var newValue = value as FixupCollection<dashboard_configurations>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupdashboard_configurations1;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<email_settings> email_settings
        {
            get
            {
                if (_email_settings == null)
                {
                    var newCollection = new FixupCollection<email_settings>();
                    newCollection.CollectionChanged += Fixupemail_settings;
                    _email_settings = newCollection;
                }
                return _email_settings;
            }
            set
            {
                if (!ReferenceEquals(_email_settings, value))
                {
                    var previousValue = _email_settings as FixupCollection<email_settings>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupemail_settings;
                    }
                    _email_settings = value;
                    var newValue = value as FixupCollection<email_settings>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupemail_settings;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<general_configurations> general_configurations
        {
            get
            {
                if (_general_configurations == null)
                {
                    var newCollection = new FixupCollection<general_configurations>();
                    newCollection.CollectionChanged += Fixupgeneral_configurations;
                    _general_configurations = newCollection;
                }
                return _general_configurations;
            }
            set
            {
                if (!ReferenceEquals(_general_configurations, value))
                {
                    var previousValue = _general_configurations as FixupCollection<general_configurations>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgeneral_configurations;
                    }
                    _general_configurations = value;
                    var newValue = value as FixupCollection<general_configurations>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgeneral_configurations;
                    }
                }
            }
        }		
        public virtual System.Collections.Generic.ICollection<general_configurations> general_configurations1
        {
            get
            {
                if (_general_configurations1 == null)
                {
                    var newCollection = new FixupCollection<general_configurations>();
                    newCollection.CollectionChanged += Fixupgeneral_configurations1;
                    _general_configurations1 = newCollection;
                }
                return _general_configurations1;
            }
            set
            {
                if (!ReferenceEquals(_general_configurations1, value))
                {
                    var previousValue = _general_configurations1 as FixupCollection<general_configurations>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgeneral_configurations1;
                    }
                    _general_configurations1 = value;
                    var newValue = value as FixupCollection<general_configurations>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgeneral_configurations1;
                    }
                }
            }
        }
        public virtual roles roles
        {
            get
            {
                return _roles;
            }
            set
            {
                if (!ReferenceEquals(_roles, value))
                {
                    var previousValue = _roles;
                    _roles = value;
                    Fixuproles(previousValue);
                }
            }
        }
        public virtual System.Collections.Generic.ICollection<groups> groups
        {
            get
            {
                if (_groups == null)
                {
                    var newCollection = new FixupCollection<groups>();
                    newCollection.CollectionChanged += Fixupgroups;
                    _groups = newCollection;
                }
                return _groups;
            }
            set
            {
                if (!ReferenceEquals(_groups, value))
                {
                    var previousValue = _groups as FixupCollection<groups>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgroups;
                    }
                    _groups = value;
                    var newValue = value as FixupCollection<groups>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgroups;
                    }
                }
            }
        }

        private void Fixuproles(roles previousValue)
        {
            if (previousValue != null && previousValue.users.Contains(this))
            {
                previousValue.users.Remove(this);
            }
    
            if (this.roles != null)
            {
                if (!this.roles.users.Contains(this))
                {
                    this.roles.users.Add(this);
                }
                if (RoleId != this.roles.RoleId)
                {
                    RoleId = this.roles.RoleId;
                }
            }
        }
    
        private void Fixupactions(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    item.users = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    if (ReferenceEquals(item.users, this))
                    {
                        item.users = null;
                    }
                }
            }
        }
    
        private void Fixupactions1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    item.users1 = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    if (ReferenceEquals(item.users1, this))
                    {
                        item.users1 = null;
                    }
                }
            }
        }
    
        private void Fixupactions2(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    item.users2 = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    if (ReferenceEquals(item.users2, this))
                    {
                        item.users2 = null;
                    }
                }
            }
        }
    
        private void Fixupdashboard_configurations(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (dashboard_configurations item in e.NewItems)
                {
                    item.users = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (dashboard_configurations item in e.OldItems)
                {
                    if (ReferenceEquals(item.users, this))
                    {
                        item.users = null;
                    }
                }
            }
        }
    
        private void Fixupdashboard_configurations1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (dashboard_configurations item in e.NewItems)
                {
                    item.users1 = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (dashboard_configurations item in e.OldItems)
                {
                    if (ReferenceEquals(item.users1, this))
                    {
                        item.users1 = null;
                    }
                }
            }
        }
    
        private void Fixupemail_settings(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (email_settings item in e.NewItems)
                {
                    item.users = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (email_settings item in e.OldItems)
                {
                    if (ReferenceEquals(item.users, this))
                    {
                        item.users = null;
                    }
                }
            }
        }
    
        private void Fixupgeneral_configurations(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (general_configurations item in e.NewItems)
                {
                    item.users = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (general_configurations item in e.OldItems)
                {
                    if (ReferenceEquals(item.users, this))
                    {
                        item.users = null;
                    }
                }
            }
        }
    
        private void Fixupgeneral_configurations1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (general_configurations item in e.NewItems)
                {
                    item.users1 = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (general_configurations item in e.OldItems)
                {
                    if (ReferenceEquals(item.users1, this))
                    {
                        item.users1 = null;
                    }
                }
            }
        }

        private void Fixupgroups(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (groups item in e.NewItems)
                {
                    if (!item.users.Contains(this))
                    {
                        item.users.Add(this);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (groups item in e.OldItems)
                {
                    if (item.users.Contains(this))
                    {
                        item.users.Remove(this);
                    }
                }
            }
        }
    }
}
